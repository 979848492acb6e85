/*
 * Attack state: it triggers the fireball animation and speeds up the animator with difficulty.
 * Once the clip is 95% through, a 0.2 s reaction delay passes before CalculateNextMove picks the
 * next state. If the animator falls back to idle before that point, the attack is triggered again.
 */
using UnityEngine;

public class DragonAttackState :BaseDragonState {
	
	float reactionTime;
	bool countReacion;
	
	public DragonAttackState(Dragon d) : base(d) {}
		
	public override void OnEnterState()
	{
		base.OnEnterState ();
		dragon.ResetAllTriggers();
		dragon.animatorFly.enabled=true;
		dragon.animatorFly.Play("empty",0,0.0f);
		
		if(!dragon.animator.GetCurrentAnimatorStateInfo(0).IsName("fireball")){
			dragon.animator.SetTrigger("tAttack");
		}
		
		dragon.nStatesNoSpecial++;
		
		
		
		// Animator speed runs from 1 at difficulty 1 to 2.5 at difficulty 10, and OnExitState sets
		// it back to 1.
		dragon.animator.speed = Mathf.Lerp(1.0f,2.5f,(1.0f/9.0f*(dragon.difficulty))-1.0f/9.0f);
		
		countReacion = false;
		reactionTime = 0.2f;		
	}
	
	public override void OnExitState()
	{
		base.OnExitState ();
		dragon.animator.speed = 1.0f;
	}
	
	public override void OnUpdate()
	{
		base.OnUpdate ();
		
		if(dragon.animator.GetCurrentAnimatorStateInfo(0).IsName("fireball")){
			if(dragon.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.95f){
				dragon.ResetAllTriggers();				
				countReacion = true;
			}
		}else if(dragon.animator.GetCurrentAnimatorStateInfo(0).IsName("idle") && !countReacion){
			// Returning skips the reaction countdown for this frame.
			dragon.ResetAllTriggers();
			dragon.animator.SetTrigger("tAttack");
			return;
		}
		
		
		if(countReacion){
			reactionTime-=Time.deltaTime;
			if(reactionTime<=0){			
				CalculateNextMove();
			}
		}
	}
	public override void OnCollision(Collision hit)
	{
		base.OnCollision (hit);
	}
	public override void OnTrigger(Collider hit)
	{
		base.OnTrigger (hit);
	}
}
