/*
 * Pins the object at y = -3.8 on Awake and every frame, then runs the base check.
 */
using UnityEngine;

public class SeaLevelObstacle : BaseObstacle {

	private void Awake() {
		Vector3 pos = transform.position;
		pos.y = -3.8f;
		transform.position = pos;
	}

	protected override void OnUpdate() {
		Vector3 pos = transform.position;
		pos.y = -3.8f;
		transform.position = pos;
		base.OnUpdate();
	}
}
