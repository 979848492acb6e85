/*
 * Breakable obstacle: Init and Begin restore the idle animation and enable the collider, and Hit
 * plays the break animation, disables the collider and plays a sound.
 */
using UnityEngine;

public class DestructibleObstacle : BaseObstacle {
	public Animator animator;
	public BoxCollider collider;

	public override void Init() {
		animator.Play("empty");
		collider.enabled = true;
	}

	public override void Begin() {
		animator.Play("empty");
		collider.enabled = true;
	}

	protected override void OnUpdate() {
		base.OnUpdate();
	}

	public void Hit() {
		animator.Play("dest");
		collider.enabled = false;
		if(audio != null) {
			audio.loop = false;
			audio.clip = AudioManager.instance.dClips["PRADERA_tirar cofres"];
			audio.Play();
		}
	}
}
