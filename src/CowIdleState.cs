/*
 * Idle cow state: it plays the idle animation and turns the collider back on. After a random wait
 * of 0.2 to 1.0 seconds, it flips NextDestiny between 0 and 1 and switches to moving. A cow with
 * stayStill set waits forever.
 */
using UnityEngine;

public class CowIdleState :BaseCowState {

	float delay;
	public CowIdleState(CowMuu c) : base(c) {}
		
	public override void OnEnterState()
	{
		cow.animator.SetTrigger ("tIdle");
		delay = 0.2f+Random.Range (0.0f,0.8f);	
		
		//Activate again collider.
		cow.theCollider.enabled = true;
	}
	
	public override void OnExitState()
	{ }
	
	public override void OnUpdate()
	{
		if (cow.stayStill==false) {
			if(delay<=0){
				cow.NextDestiny = cow.NextDestiny+1;
				if(cow.NextDestiny >= 2) {
					cow.NextDestiny = 0;
				}				
				//Move if i can!! :D
				cow.ChangeState(ECowStates.COW_MOVING);
			}
			
			delay -= Time.deltaTime;
		}
	}
	
	public override void OnCollision(ControllerColliderHit hit)
	{
	}
}
