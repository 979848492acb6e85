/*
 * First flight special: it puts the body in idle and plays the flyby1 clip on the flight animator.
 * When the clip signals its end, the dust bursts, and one second later CalculateNextMove picks the
 * next state.
 */
using UnityEngine;

public class DragonFly1State :BaseDragonState {
	
	float t;
	bool end;
		
	public DragonFly1State(Dragon d) : base(d) {}
		
	public override void OnEnterState()
	{
		base.OnEnterState ();
		
		t = 1;
		end = false;
		
		// Set to -1 so no flight special can follow right away: the count is 0 after one attack
		// and gives a 1/8 chance only after two.
		dragon.nStatesNoSpecial=-1;
		
		dragon.ResetAllTriggers();
		dragon.animatorFly.enabled=true;
		
		if(!dragon.animator.GetCurrentAnimatorStateInfo(0).IsName("idle")){
			dragon.animator.SetTrigger("tIdle");
		}
		
		dragon.animatorFly.Play("flyby1",0,0.0f);
	}
	
	public override void OnExitState()
	{
		base.OnExitState ();
	}
	
	public override void OnUpdate()
	{
		base.OnUpdate ();
		
		if(end){
			t-=Time.deltaTime;
			
			if(t <= 0){			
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
	
	public override void OnEventAnimationFinished ()
	{
		base.OnEventAnimationFinished ();
		end = true;
		
		for(int i=0;i<dragon.fxDust.transform.childCount;i++){
			
			ParticleSystem ps = dragon.fxDust.transform.GetChild(i).GetComponent<ParticleSystem>();
			ps.particleSystem.Clear();
			ps.particleSystem.Play();
		}
	}
}
