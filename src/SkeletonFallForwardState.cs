/*
 * Shows the fall model, disables both colliders and triggers the fall animation with its avatar;
 * its update and exit are empty, so nothing leaves this state from here.
 */
using UnityEngine;

public class SkeletonFallForwardState : BaseSkeletonState {
		
	public SkeletonFallForwardState(Skeleton s) : base(s)
	{
	}
	
	public override void  OnEnterState()
	{
		skeleton.goDeath.SetActive(false);
		skeleton.goFall.SetActive(true);
		skeleton.goNormal.SetActive(false);
		
		skeleton.thecollider.enabled = false;
		skeleton.hitTrigger.enabled = false;
		
		skeleton.animator.avatar = skeleton.FallAvatar;
		skeleton.animator.SetTrigger("tFall");
	}
	
	public override void	OnExitState()
	{
	}
	
	public override void	OnUpdate()
	{
	}
}
