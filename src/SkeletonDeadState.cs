/*
 * Shows the death model, disables both colliders, switches to the death avatar and plays death_bow
 * directly, then restarts the audio source with a non-looping clip. With no update override, the
 * skeleton stays here.
 */
using UnityEngine;

public class SkeletonDeadState : BaseSkeletonState {
		
	public SkeletonDeadState(Skeleton s) : base(s)
	{
	}
	
	public override void  OnEnterState()
	{
		skeleton.goDeath.SetActive(true);
		skeleton.goFall.SetActive(false);
		skeleton.goNormal.SetActive(false);
		
		skeleton.thecollider.enabled = false;
		skeleton.hitTrigger.enabled = false;
		
		skeleton.animator.avatar = skeleton.deathAvatar;
		skeleton.animator.Play("death_bow");

		// AUDIO
		if(skeleton.audio != null)
		{
			skeleton.audio.Stop();
			skeleton.audio.clip = AudioManager.instance.dClips["NIEVE_Esqueleto muerte"];
			skeleton.audio.loop = false;
			skeleton.audio.Play();
		}
	}
}
