/*
 * Opens the dragon's sequence: the main animator gets the fly trigger and the fly animator plays
 * Intro from the start. When the animation-finished event arrives the dust particles restart, and
 * one second later the dragon goes straight to D_IDLE rather than asking for a computed next move.
 */
using UnityEngine;

public class DragonIntroState : BaseDragonState
{
	float t;
	bool end;

	public DragonIntroState(Dragon d) : base(d)
	{
	}

	public override void	OnEnterState()
	{
		base.OnEnterState();

		dragon.ResetAllTriggers();
		dragon.animator.SetTrigger("tFly");
		
		dragon.animatorFly.enabled = true;
		dragon.animatorFly.Play("Intro", 0, 0);

		t = 1;
		end = false;		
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
			t-=Time.deltaTime;
			if(t<=0)
				dragon.ChangeState(EDragonStates.D_IDLE);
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
		
		for(int c = 0; c<dragon.fxDust.transform.childCount; c++)
		{
			ParticleSystem p = dragon.fxDust.transform.GetChild(c).GetComponent<ParticleSystem>();
			p.particleSystem.Clear();
			p.particleSystem.Play();
		}
		
		end = true;
	}
}
