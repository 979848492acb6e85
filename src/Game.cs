using UnityEngine;
using System.Collections;

/// <summary>
/// Drives a run in the game scene. When the scene starts it loads the bloc data, then starts a new
/// game (player, pursuer, camera and a fresh track); each frame it updates the player and the
/// track, which nothing else drives.
/// </summary>
public class Game : MonoBehaviour {

	public static Game Instance;

	public PlayerStateController playerController;
	public PursuerController pursuerController;
	public CameraStateController cameraController;
	public AmbientController ambientController;
	public Factory factory;
	public UI ui;
	public WorldGenerator worldGenerator;

	public Vector3 gravity = new Vector3(0f, -30f, 0f);
	public LayerMask arrowMask;
	public LayerMask npcprojeMask;
	public LayerMask cameraPursuerMask;
	// Debug switch: the whole track is built from random blocs.
	public bool GenerateRandomBlocs = false;
	// Levels of track kept ahead of the player, the root included.
	public int depth = 10;

	bool started = false;

	void Awake() {
		Instance = this;
	}

	IEnumerator Start() {
		// Before the run's HUD is reset on the first frame, which reads isInTutorial.
		GlobalData.init();
		BlocsData.instance.LoadWithCoroutine();
		while (!BlocsData.loaded)
			yield return null;

		playerController.Initialize();
		pursuerController.Initialize();
		cameraController.Initialize();
		worldGenerator = new WorldGenerator(depth);
		worldGenerator.GenerateTree(depth);
		// This scene's UI may not have started yet to make itself the current one.
		GlobalData.resetInstanceUI();
		GlobalData.deactivateSplash();
		started = true;
	}

	void Update() {
		if (!started)
			return;
		playerController.OnUpdate();
		worldGenerator.OnUpdate();
	}
}
