/*
 * Base behaviour for track obstacles: Unity calls Update each frame, which runs the overridable
 * OnUpdate to deactivate the object once it falls behind the player. Init, Begin and Release are
 * hooks for subclasses.
 */
using UnityEngine;

public class BaseObstacle : MonoBehaviour {

	public SubBlocInfo parent;
	Transform subbloc_transform;
	public Transform SubBlocTransform {
		get { return subbloc_transform; }
		set { subbloc_transform = value; }
	}

	public virtual void Init() {

	}

	public virtual void Begin() {

	}

	protected virtual void OnUpdate() {

		//Desactivar objetos si ya estan detras del player
		if(Game.Instance == null) {
			gameObject.SetActive(false);
			return;
		}
		if(Game.Instance.playerController != null) {
			// The reference point lies 20 units behind the player. An angle under 90 degrees means
			// the obstacle is more than 20 units behind along forward. y is flattened, so height
			// is ignored.
			Vector3 dirToPlayer = Game.Instance.playerController.transform.position
				- Game.Instance.playerController.transform.forward*20f
					- transform.position;
			dirToPlayer.y = 0f;

			float ang = Vector3.Angle(Game.Instance.playerController.transform.forward, dirToPlayer);
			if(Mathf.Abs(ang) < 90f) {
				gameObject.SetActive(false);
				return;
			}
		}
		else {
			gameObject.SetActive(false);
			return;
		}
	}

	void Update() {
		OnUpdate();
	}

	public virtual void Release() {
		gameObject.SetActive(false);
	}
}
