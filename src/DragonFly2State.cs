/*
 * Runs the flyby2 pass: the fly animator plays it from the start while the main animator is sent
 * to idle. When the animation-finished event arrives, the dust particles restart and, one second
 * later, the next move is chosen. nStatesNoSpecial is set to -1 on entry.
 */
using UnityEngine;

public class DragonFly2State : BaseDragonState
{
	float t;
	bool end;

	public DragonFly2State(Dragon d) : base(d)
	{
	}

	public override void	OnEnterState()
	{
		base.OnEnterState();
		t = 1;
		end = false;

		dragon.nStatesNoSpecial = -1;
		dragon.ResetAllTriggers();

		dragon.animatorFly.enabled = true;

		if(!dragon.animator.GetCurrentAnimatorStateInfo(0).IsName("idle"))
			dragon.animator.SetTrigger("tIdle");

		dragon.animatorFly.Play("flyby2", 0, 0);
	}

	public override void	OnExitState()
	{
		base.OnExitState();

	}

	public override void	OnUpdate()
	{
		base.OnUpdate();
		if(end)
		{
			// With t starting at 1, CalculateNextMove runs one second after the finish event.
			t-= Time.deltaTime;
			if(t<=0)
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

	public override void	OnEventAnimationFinished()
	{
		base.OnEventAnimationFinished();
		end = true;
		
		for(int c = 0; c<dragon.fxDust.transform.childCount; c++)
		{
			ParticleSystem p = dragon.fxDust.transform.GetChild(c).GetComponent<ParticleSystem>();
			p.particleSystem.Clear();
			p.particleSystem.Play();
		}
	}
}
