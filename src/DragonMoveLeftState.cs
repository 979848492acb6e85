/*
 * Shifts the dragon one lane left at 8 units per second, summing each frame's step until the total
 * reaches the player controller's distanceChangeLine. It then trims the overshoot, decrements
 * currentLine, sends the animator to idle and waits a difficulty-based reaction time before
 * choosing the next move; while retarded is set nothing advances.
 */
using UnityEngine;

public class DragonMoveLeftState : BaseDragonState
{
	float reactionTime;
	bool completed;

	Vector3 accumul;

	public DragonMoveLeftState(Dragon d) : base(d)
	{
	}

	public override void	OnEnterState()
	{
		base.OnEnterState();

		//Player flying animation
		dragon.animatorFly.enabled = true;
		dragon.animatorFly.Play("empty", 0, 0);

		dragon.ResetAllTriggers();
		if(!dragon.animator.GetCurrentAnimatorStateInfo(0).IsName("moveLeft"))
			dragon.animator.SetTrigger("tMoveLeft");

		// Difficulty 1 waits 1.5 s, 10 waits 0.2 s, clamped beyond that range.
		reactionTime = Mathf.Lerp( 1.5F, 0.2F, ((float)dragon.difficulty-1F)/9F );

		completed = false;

		accumul = Vector3.zero;
		dragon.nStatesNoSpecial++;

		//AUDIO
		AudioManager.instance.PlayOnceDelayed(dragon.audioSource, "dragon_cambio carril", 0f, 1f);
	}

	public override void	OnExitState()
	{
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
			//Aproximar fins a posició del target
			dragon.velLateral = -dragon.transform.right * 8 * Time.deltaTime;
			accumul += dragon.velLateral;

			float distC = Mathf.Abs(accumul.magnitude);
			if(distC>=Game.Instance.playerController.distanceChangeLine)
			{
				// Example: a lane width of 2 with steps of 0.8 reaches 2.4 on the third frame, so
				// inc is 0.4 and that frame's step shrinks to 0.4, totalling exactly 2.
				float inc = accumul.magnitude - Game.Instance.playerController.distanceChangeLine;
				
				dragon.velLateral += dragon.transform.right * inc;
				completed = true;
				
				dragon.currentLine--;

				dragon.ResetAllTriggers();
				dragon.animator.SetTrigger("tIdle");
			}
			
		}
		else
		{
			dragon.velLateral = Vector3.zero;
			reactionTime-= Time.deltaTime;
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
