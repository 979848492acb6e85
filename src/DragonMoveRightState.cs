/*
 * Mirror of the left lane change: steps along the dragon's right at 8 units per second until the
 * summed distance reaches distanceChangeLine, trims the overshoot, increments currentLine, returns
 * the animator to idle, then waits a difficulty-based reaction time (1.5 s at difficulty 1 down to
 * 0.2 s at 10) before choosing the next move.
 */
using UnityEngine;

public class DragonMoveRightState : BaseDragonState
{
	float reactionTime;
	bool completed;
	
	Vector3 accumul;
	
	public DragonMoveRightState(Dragon d) : base(d)
	{
	}

	
	public override void	OnEnterState()
	{
		base.OnEnterState();

		//Player flying animation
		dragon.animatorFly.enabled = true;
		dragon.animatorFly.Play("empty", 0, 0);

		dragon.ResetAllTriggers();
		if(!dragon.animator.GetCurrentAnimatorStateInfo(0).IsName("moveRight"))
			dragon.animator.SetTrigger("tMoveRight");
		
		reactionTime = Mathf.Lerp( 1.5F, 0.2F, ((float)dragon.difficulty-1F)/9F );

		completed = false;
		
		accumul = Vector3.zero;
		dragon.nStatesNoSpecial++;


		//AUDIO
		AudioManager.instance.PlayOnceDelayed(dragon.audioSource, "dragon_cambio carril", 0f, 1f);
	}

	public override void	OnExitState()
	{
		// Zeroed on exit so no lateral step is left on the dragon for the next state.
		dragon.velLateral = Vector3.zero;
		base.OnExitState();
	}

	public override void	OnUpdate()
	{
		base.OnUpdate();


		if(dragon.retarded)
			return;

		if(!completed)
		{
			dragon.velLateral = dragon.transform.right * 8 * Time.deltaTime;
			accumul += dragon.velLateral;


			float distC = Mathf.Abs(accumul.magnitude);
			if(distC>=Game.Instance.playerController.distanceChangeLine)
			{
				float inc = accumul.magnitude - Game.Instance.playerController.distanceChangeLine;
				
				// Subtracting the overshoot makes the steps sum to exactly distanceChangeLine,
				// e.g. 2.4 trimmed by 0.4 to 2.
				dragon.velLateral += -dragon.transform.right * inc;
				completed = true;
				
				dragon.currentLine++;

				dragon.ResetAllTriggers();
				dragon.animator.SetTrigger("tIdle");
			}
			
		}
		else
		{
			dragon.velLateral = Vector3.zero;
		
			reactionTime -= Time.deltaTime;
			if(reactionTime<=0)
			{
				CalculateNextMove();
			}
			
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
