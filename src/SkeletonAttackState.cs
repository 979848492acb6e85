/*
 * Plays the attack with both colliders on and returns to idle near the end of the attack clip.
 * While the player slides, the solid collider becomes a trigger and the hit trigger turns off; any
 * player trigger contact knocks the skeleton into the fall-forward state.
 */
using UnityEngine;

public class SkeletonAttackState : BaseSkeletonState {
		
	public SkeletonAttackState(Skeleton s) : base(s)
	{
	}
	
	public override void  OnEnterState()
	{
		skeleton.goDeath.SetActive(false);
		skeleton.goFall.SetActive(false);
		skeleton.goNormal.SetActive(true);
		
		skeleton.hitTrigger.enabled = true;
		skeleton.thecollider.enabled = true;
		
		skeleton.animator.avatar = skeleton.normalAvatar;
		skeleton.animator.SetTrigger("tAttack");

		// AUDIO
		if(skeleton.audio != null)
		{
			skeleton.audio.Stop();
			skeleton.audio.clip = AudioManager.instance.dClips["PRADERA_Esqueleto ataque fix"];
			skeleton.audio.loop = false;
			skeleton.audio.Play();
		}
	}
	
	public override void	OnExitState()
	{
		skeleton.hitTrigger.enabled = false;
		
	}
	
	public override void	OnUpdate()
	{
		// Re-applied every frame, so the colliders follow the player's slide state as it changes
		// mid-attack.
		if(Game.Instance.playerController.currentStateEnum == EPlayerState.PS_SLIDE)
		{
			skeleton.thecollider.enabled = true;
			skeleton.hitTrigger.enabled = false;
			skeleton.thecollider.isTrigger = true;

		}
		else
		{
			skeleton.thecollider.enabled = true;
			skeleton.hitTrigger.enabled = true;
			skeleton.thecollider.isTrigger = false;

		}
		
		if(skeleton.animator.GetCurrentAnimatorStateInfo(0).IsName("attack"))
		{
			// 0.95 switches just before the clip ends; the outer check waits until the animator
			// has actually entered the attack state.
			if(skeleton.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.95F)
				skeleton.ChangeState(ESkeletonStates.SKE_IDLE);
		}
	}

	public override void OnTrigger(Collider hit)
	{
		if(hit.collider.tag == "Player")
		{
			if(Game.Instance.playerController.currentStateEnum == EPlayerState.PS_SLIDE)
			{
				MissionControl.UpdateMission(MissionControl.MISSION_TYPE.PASS_SKELETON, 1);
			}

			skeleton.ChangeState(ESkeletonStates.SKE_FALLFORWARD);

			GlobalData.ui.uiGame.updateBitxoCounter();
		}
	}
}
