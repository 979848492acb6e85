/*
 * Stands the skeleton in place for a random 0.1 to 1.1 seconds, then flips NextDestiny between 0
 * and 1 and starts moving, unless stayStill is set. Every frame it also checks whether the player
 * is near, and contact with a sliding player kills it.
 */
using UnityEngine;

public class SkeletonIdleState : BaseSkeletonState
{
	float delay;

	public SkeletonIdleState(Skeleton s) : base(s)
	{
	}

	public override void  OnEnterState()
	{

		skeleton.goDeath.SetActive(false);
		skeleton.goFall.SetActive(false);
		skeleton.goNormal.SetActive(true);

		skeleton.hitTrigger.enabled = false;
		skeleton.thecollider.enabled = true;
		skeleton.thecollider.isTrigger = false;

		skeleton.animator.avatar = skeleton.normalAvatar;
		skeleton.animator.SetTrigger("tIdle");

		delay = 0.1F + Random.Range(0F, 1F);
	}
	
	public override void	OnExitState()
	{
	}
	
	public override void	OnUpdate()
	{
		if(Game.Instance.playerController.currentStateEnum == EPlayerState.PS_DEAD)
		{
			return;
		}
		if(!skeleton.stayStill)
		{
				if(delay <= 0)
				{
					//Change destiny
					skeleton.NextDestiny++;
					if(skeleton.NextDestiny >= 2)	skeleton.NextDestiny = 0;
					skeleton.ChangeState(ESkeletonStates.SKE_MOVING);
				}
				
				delay -= Time.deltaTime;
		}

		// Runs even after the switch above, so a nearby player can override the move in the same
		// frame.
		skeleton.CheckForPlayer();
	}


	public override void OnTrigger(Collider hit)
	{
		if(hit.collider.tag == "Player")
		{
			//comprobar para el salto del player
			if(Game.Instance.playerController.currentStateEnum == EPlayerState.PS_SLIDE)
			{
				skeleton.ChangeState(ESkeletonStates.SKE_DEAD);
			}
		}
	}
}
