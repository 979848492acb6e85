// The "Game" scene (scene 2) the editor would hold: camera, Game, runner, pursuer, ambience, biomes, the factory with its prefabs, and the run's UI.
using UnityEngine;

/// <summary>
/// Builds the run's scene in code. It names the layers from Prefabs, places a camera with its
/// follow offsets, and creates the Game object, which holds the runner, pursuer, ambience, factory
/// and UI. Player, Pursuer and Ambient each build their own object tree and return the component
/// that Game stores. Biomes gets its tuning here; its Awake sets the static instance that getBloc
/// reads for blocsPerBiome. Ui.Build(true) makes the splash and the HUD active, and the HUD's
/// Update depends on Game.Instance.
/// </summary>
public static class World {

	public static void Build() {
		// Puts names on the Prefabs layer indices that the runner, the pursuer and the masks below
		// all use.
		string[] layers = LayerMask.layerNames;
		layers[Prefabs.PLAYER] = "Player";
		layers[Prefabs.POWERUP] = "POWERUP";
		layers[Prefabs.TRIGGERS] = "Triggers";
		layers[Prefabs.ENEMY] = "Enemy";
		layers[Prefabs.PURSUER] = "Pursuer";
		layers[Prefabs.PROJECTILE] = "Projectile";

		GameObject cam = Make.Obj("Main Camera", null, new Vector3(0, 5, -6));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		CameraStateController camera = cam.AddComponent<CameraStateController>();
		camera.initialState = ECameraState.CS_INGAME;
		camera.ZOffset = 6;
		camera.YOffset = 4;
		camera.rotationOffset = new Vector3(15, 0, 0);

		Game game = Make.Obj("Game").AddComponent<Game>();
		game.cameraController = camera;
		game.playerController = Player();
		game.pursuerController = Pursuer();
		game.ambientController = Ambient();
		game.gravity = new Vector3(0, -30, 0);
		game.depth = 10;
		// Sets bit 0 (the default layer) plus the enemy layer's bit. For example, if Prefabs.ENEMY
		// were 9, the mask would be 1 + 512 = 513.
		game.arrowMask = 1 << 0 | 1 << Prefabs.ENEMY;
		game.npcprojeMask = 1 << Prefabs.PLAYER;
		game.cameraPursuerMask = 1 << Prefabs.PURSUER;

		Biomes biomes = Make.Obj("Biomes").AddComponent<Biomes>();
		biomes.incPlayerSpeedPerBioma = 1;
		biomes.incPlayerSpeedPerVolta = new[] { 0f, 2f, 2f, 1f };
		biomes.maxPlayerSpeed = 30;
		// Overrides the class default of 6. Each biome then hands out three regular blocs before
		// getBloc moves on to the next biome's portal bloc.
		biomes.blocsPerBiome = 3;

		game.factory = Make.Obj("Factory").AddComponent<Factory>();
		game.factory.prefabs = Prefabs.Build();
		// Built last, once Game holds all its controllers.
		game.ui = Ui.Build(true);
	}

	/// <summary>
	/// The runner at (0,1,0) on the layer its own ground ray skips: state machine, controller,
	/// animator, powers, the four character models (the chosen one is switched on), the ice
	/// block of a frozen death and the coin-grab point.
	/// </summary>
	static PlayerStateController Player() {
		GameObject g = Make.Obj("Player", null, new Vector3(0, 1, 0));
		g.tag = "Player";
		g.layer = Prefabs.PLAYER;
		CharacterController cc = g.AddComponent<CharacterController>();
		// With height 4.3 centred at y 2.02, the capsule spans from about -0.13 to 4.17 in local
		// space, so its bottom sits just below the object's origin.
		cc.center = new Vector3(0, 2.02f, 0);
		cc.height = 4.3f;
		cc.radius = 0.95f;
		PlayerStateController p = g.AddComponent<PlayerStateController>();
		p.character = cc;
		p.animator = g.AddComponent<Animator>();
		p.powerController = g.AddComponent<PowerStateController>();
		p.initialState = EPlayerState.PS_RUNNING;
		p.speed = 14;
		p.speedJump = new Vector3(0, 14, 0);
		p.speedSlide = new Vector3(0, -20, 0);
		p.distanceChangeLine = 2;
		p.speedChangeLine = 10;

		RuntimeAnimatorController table = Animations.Player();
		// A single animator table serves all four characters, and each character gets its own new
		// Avatar.
		p.MagoController = p.StaxxController = p.VegettaController = p.WillyController = table;
		p.MagoAvatar = new Avatar();
		p.StaxxAvatar = new Avatar();
		p.VegettaAvatar = new Avatar();
		p.WillyAvatar = new Avatar();
		p.MagoObject = Model(g, "Mago", "bip_Magician_Pelvis");
		p.StaxxObject = Model(g, "Staxx", "Bip_sTaXx_Pelvis");
		p.VegettaObject = Model(g, "Vegetta", "Bip_sTaXx_Pelvis");
		// Staxx, Vegetta and Willy all use the same pelvis bone name; only the Mago model uses a
		// different one.
		p.WillyObject = Model(g, "Willy", "Bip_sTaXx_Pelvis");

		p.iceBloc = Make.Obj("IceBloc", g.transform);
		Make.Child<ParticleSystem>(p.iceBloc.transform, "ice");
		// Starts hidden.
		p.iceBloc.SetActive(false);
		GameObject grab = Make.Obj("CoinGrab", g.transform, new Vector3(0, 2.149f, 0));
		// An array with one entry, holding the particle system under the grab point at height
		// 2.149.
		p.FXcoinGrab = new[] { Make.Child<ParticleSystem>(grab.transform, "FXcoinGrab") };
		return p;
	}

	static GameObject Model(GameObject player, string name, string pelvis) {
		GameObject m = Make.Obj(name, player.transform);
		Make.Obj(pelvis, m.transform, new Vector3(0, 1, 0));
		return m;
	}

	/// <summary>
	/// The chaser: one model per character preset under its own parent, a trigger box on the
	/// layer the camera's view check looks for.
	/// </summary>
	static PursuerController Pursuer() {
		// Starts 10 units behind the runner, which stands at z 0.
		GameObject g = Make.Obj("Pursuer", null, new Vector3(0, 1, -10));
		g.layer = Prefabs.PURSUER;
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.center = new Vector3(0, 2, 0);
		box.size = new Vector3(2, 4, 2);
		// A trigger, so it detects contact without blocking. The 2x4x2 box centred at y 2 spans y
		// 0 to 4 in local space.
		box.isTrigger = true;
		PursuerController p = g.AddComponent<PursuerController>();
		p.animator = g.AddComponent<Animator>();
		p.initialState = EPursuerStates.PURSUER_HIDDEN;
		p.fVisibleZOffset = 3;
		p.fHiddenZOffset = 10;
		p.fHiddenXDamping = 5;
		p.fHiddenYDamping = 5;
		p.normalShader = Shader.Find("Diffuse");
		p.transparentShader = Shader.Find("Transparent/Diffuse");
		// As with the runner, one animator table is shared by all three pursuer looks.
		p.goblinAnimController = p.ghostAnimController = p.spiderAnimController = Animations.Pursuer();
		p.goblinAvatar = new Avatar();
		p.ghostAvatar = new Avatar();
		p.spiderAvatar = new Avatar();
		p.goblinSkinnesMesh = Mesh(g, "Goblin");
		p.ghostSkinnesMesh = Mesh(g, "Ghost");
		p.spiderSkinnesMesh = Mesh(g, "Spider");
		// Until something switches it, the goblin mesh is the one the controller drives.
		p.skinnedMeshRenderer = p.goblinSkinnesMesh;
		return p;
	}

	static SkinnedMeshRenderer Mesh(GameObject pursuer, string name) {
		SkinnedMeshRenderer r = Make.Child<SkinnedMeshRenderer>(Make.Obj(name, pursuer.transform).transform, "mesh");
		r.sharedMaterial = new Material(Shader.Find("Diffuse"));
		return r;
	}

	/// <summary>Per biome: camera background (no skybox), fog and ambient light.</summary>
	static AmbientController Ambient() {
		AmbientController a = Make.Obj("Ambient").AddComponent<AmbientController>();
		a.pradera = Look(0.55f, 0.8f, 1f, 0.6f, 0.85f, 0.6f);
		a.seta = Look(0.5f, 0.35f, 0.6f, 0.55f, 0.4f, 0.65f);
		a.gel = Look(0.8f, 0.9f, 1f, 0.85f, 0.92f, 1f);
		a.lava = Look(0.35f, 0.1f, 0.05f, 0.7f, 0.25f, 0.1f);
		a.espai = Look(0.02f, 0.02f, 0.08f, 0.1f, 0.1f, 0.2f);
		return a;
	}

	static AmbientController.Ambientation Look(float r, float g, float b, float fr, float fg, float fb) {
		AmbientController.Ambientation a = new AmbientController.Ambientation();
		a.cameraColor = new Color(r, g, b);
		a.fogColor = new Color(fr, fg, fb);
		// The ambient colour is the average of the background and fog colours. For pradera,
		// (0.55+0.6)/2 = 0.575, (0.8+0.85)/2 = 0.825 and (1+0.6)/2 = 0.8.
		a.ambientColor = new Color((r + fr) / 2, (g + fg) / 2, (b + fb) / 2);
		return a;
	}
}
