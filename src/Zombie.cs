using UnityEngine;

/// <summary>
/// Zombie enemy: stands on the track and dies when an arrow hits it, as the other enemies do.
/// </summary>
public class Zombie : Animal {

	public BoxCollider theCollider;
	public EZombieStates currentStateEnum;

	override public void Init() {
		theCollider.enabled = true;
		stayStill = true;
		retarded = false;
	}

	override public void Begin() {
		ChangeState(EZombieStates.Z_IDLE);
	}

	public void ChangeState(EZombieStates newState) {
		currentStateEnum = newState;
		if (newState == EZombieStates.Z_IDLE) {
			animator.SetTrigger("tIdle");
			return;
		}
		// Dead: the collider goes off so it no longer blocks the runner.
		animator.SetTrigger("tDeath");
		theCollider.enabled = false;
		if (audio != null)
			audio.Play();
	}
}
