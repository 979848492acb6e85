/*
 * Same flow as the flyby2 state but with the flyby3 clip: the fly animator plays it from the
 * start, the main animator goes to idle, and a sound is queued to play 3.5 seconds after entry.
 * After the animation-finished event the dust particles restart and, one second later, the next
 * move is chosen.
 */
using UnityEngine;

public class DragonFly3State : BaseDragonState
{
	float t;
	bool end;

	public DragonFly3State(Dragon d) : base(d)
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

		dragon.animatorFly.Play("flyby3", 0, 0);

		//AUDIO
		AudioManager.instance.PlayOnceDelayed(dragon.audioSource, "dragon_ataque embestida", 3.5f, 1f);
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
		
		// Clear before Play restarts each dust child from empty.
		for(int c = 0; c<dragon.fxDust.transform.childCount; c++)
		{
			ParticleSystem p = dragon.fxDust.transform.GetChild(c).GetComponent<ParticleSystem>();
			p.particleSystem.Clear();
			p.particleSystem.Play();
		}
	}
}
