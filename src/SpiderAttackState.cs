/*
 * Triggers the idle animation and disables the spider's collider; no update follows.
 */
using UnityEngine;

public class SpiderAttackState : BaseSpiderState
{

	public SpiderAttackState(Spider s) : base(s)
	{
	}
	
	public override void  OnEnterState()
	{
		spider.animator.SetTrigger("tIdle");
		spider.theCollider.enabled = false;
	}
}
