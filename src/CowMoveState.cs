/*
 * Moves the cow toward its current destiny in two phases. First it turns in place until it is
 * within 10 degrees of the target heading. Then it keeps turning while it advances at a random
 * speed, and it snaps onto the target and goes back to idle when the next step would overshoot.
 */
using UnityEngine;

public class CowMoveState :BaseCowState {
	
	Vector3 target;
	Vector3 dirMove;
	Quaternion rFinal;
	int state;
	float moveSpeed;
	
	float rotateSpeed=10.0f;
	
	public CowMoveState(CowMuu c) : base(c) {}
		
	public override void OnEnterState()
	{ 	
		target = cow.Destinies[cow.NextDestiny];
		
		Vector3 v = target-cow.transform.position;
		// Height is dropped so that turning and walking stay in the horizontal plane.
		v.y=0;
		dirMove = (v).normalized;
		
		rFinal = Quaternion.LookRotation(dirMove);
		state = 0;
		
		// This gives a speed between 4 and 10 units per second.
		moveSpeed  = 5.0f+Random.Range(-1.0f,5.0f);

		cow.animator.SetTrigger ("tRun");
		
		//Activate again collider.
		cow.theCollider.enabled = true;
	}
	
	public override void OnExitState()
	{}
	
	public override void OnUpdate()
	{
		if(state==0){
			cow.transform.rotation = Quaternion.Slerp(cow.transform.rotation,rFinal,Time.deltaTime*rotateSpeed);
			float a = Quaternion.Angle(cow.transform.rotation,rFinal);
			if(a<10.0f){
				state=1;
			}
		}
		else if(state==1){
			//Rotate
			cow.transform.rotation = Quaternion.Slerp(cow.transform.rotation,rFinal,Time.deltaTime*rotateSpeed);
			
			
			//Move!
			Vector3 movement = dirMove.normalized*Time.deltaTime*moveSpeed;
			float magnitude = movement.magnitude;
			//Check if we'll move more that I have to move :D
			float distanceToTarget= Vector2.Distance(new Vector2(cow.transform.position.x,cow.transform.position.z),new Vector2(target.x,target.z));
			
			// The overshoot check works in XZ. At 8 units/s and 0.02 s per frame a step is 0.16,
			// so anything closer than that lands exactly on the target.
			if(distanceToTarget<=magnitude){
				cow.transform.position = target;
				cow.ChangeState(ECowStates.COW_IDLE);
			}
			else{
				cow.transform.position+=movement;
			}
		}
	}

	public override void OnCollision(ControllerColliderHit hit)
	{
	}
}
