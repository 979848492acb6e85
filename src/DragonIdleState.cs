/*
 * Holds the dragon in idle with the fly animator on its empty clip, counts one more entry in
 * nStatesNoSpecial, and chooses the next move once a difficulty-based reaction time runs out;
 * while retarded is set the countdown pauses.
 */
using UnityEngine;

public class DragonIdleState : BaseDragonState
{
	float reactionTime;

	public DragonIdleState(Dragon d) : base(d)
	{
	}

	public override void	OnEnterState()
	{
		base.OnEnterState();

		dragon.ResetAllTriggers();
	
		//Player flying animation
		dragon.animatorFly.enabled = true;
		dragon.animatorFly.Play("empty", 0, 0);


		if(!dragon.animator.GetCurrentAnimatorStateInfo(0).IsName("idle"))
			dragon.animator.SetTrigger("tIdle");

		dragon.nStatesNoSpecial++;
		
		// Difficulty 1 gives 1.5 s, 4 gives about 1.0 s and 10 gives 0.01 s; Lerp clamps, so
		// values past 10 stay at 0.01 s.
		reactionTime = Mathf.Lerp( 1.5F, 0.01F, ((float)dragon.difficulty-1F)/9F );
			
	}

	public override void	OnExitState()
	{
		base.OnExitState();

	}

	public override void	OnUpdate()
	{
	
		base.OnUpdate();

		if(dragon.retarded)
			return;

		//Reaction
		reactionTime-= Time.deltaTime;
		if(reactionTime<=0)
		{
			CalculateNextMove();	
		}
	}


	public override void OnCollision(Collision hit)
	{
		base.OnCollision(hit);
	}

	public override void	OnTrigger(Collider hit)
	{
		base.OnTrigger(hit);
	}
}
