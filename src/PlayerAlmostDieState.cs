/*
 * Sends the player back to the lane that a failed lane change started from. On entry it intersects
 * a sideways line through the current position with the forward line through the change's start
 * point. The distance to that point is how far to move back. Each update steps sideways at a fixed
 * rate until that distance is used up, then returns to running.
 */
using UnityEngine;

public class PlayerAlmostDieState : BasePlayerState {
	/// <summary>
	/// Sideways distance still to cover, counted down each update.
	/// </summary>
	float distance;
	float initialDistance;
	Vector2 intersection;
	float accum;
	public PlayerAlmostDieState(PlayerStateController pc):base(pc){}

	public override void OnEnterState (){
		base.OnEnterState ();

		playerController.changeDir = 0;

		distance = playerController.accumul.magnitude;
		playerController.accumul = Vector3.zero;
		Vector2 trigger = new Vector2(playerController.transform.position.x, playerController.transform.position.z);

		// The sideways line points away from the failed change and is one unit longer than a lane
		// change. The intersection treats both lines as infinite, so only their direction matters.
		Vector2 line1End = trigger + GetCorrectDir2(-playerController.almostDieDir)* (playerController.distanceChangeLine+ 1); 

		Vector2 line2Start = new Vector2(playerController.lastPosition.x, playerController.lastPosition.z) ;
		Vector2 line2End = line2Start +  new Vector2(playerController.transform.forward.x, playerController.transform.forward.z).normalized * 100;

		intersection = LineIntersectionPoint(trigger, line1End, line2Start, line2End);
		Debug.DrawRay(new Vector3( intersection.x, 0, intersection.y), Vector3.up, Color.green, 2f);

		Debug.DrawLine(new Vector3(trigger.x, 1, trigger.y) , new Vector3(line1End.x, 1, line1End.y), Color.blue, 2f);
		Debug.DrawLine(new Vector3(line2Start.x, 1, line2Start.y) , new Vector3(line2End.x, 1, line2End.y), Color.blue, 2f);

		accum = 0;
		// Replaces the accumul-based value set above.
		distance = Vector3.Distance( playerController.transform.position, new Vector3(intersection.x, playerController.transform.position.y, intersection.y));

		initialDistance = distance;

		playerController.ResetAllTriggers();
		playerController.animator.SetTrigger(playerController.almostDieDir == -1?
		                                     "tMistakeLeft":
		                                     "tMistakeRight");
		AudioManager.instance.PlaySoundPlayer("chocar_lateral");
	}

	public override void OnExitState (){
		base.OnExitState ();
	}

	/// <summary>
	/// Does not call base.OnUpdate, so no input is dispatched in this state.
	/// </summary>
	public override void OnUpdate ()
	{
		UpdateRecu();
		playerController.velForward = playerController.transform.forward*playerController.speed;

		playerController.velUp += Game.Instance.gravity * Time.deltaTime;
		if(playerController.character.isGrounded){
			playerController.velUp = -Vector3.up*10;
		}

		// Moves 4 units per second away from the failed change. velLateral already includes
		// deltaTime, so its length is this frame's step.
		playerController.velLateral = GetCorrectDir(-playerController.almostDieDir) * 4 * Time.deltaTime;
		distance -= Mathf.Abs ( playerController.velLateral.magnitude );

		// The final step is shortened by the overshoot so the player stops on the line. With 0.05
		// left and a 0.067 step, distance becomes -0.017 and the step shrinks to 0.05.
		if(distance <= 0){
			float overshoot = - distance;
			playerController.velLateral -= GetCorrectDir(-playerController.almostDieDir) * overshoot;
			playerController.ChangeState(EPlayerState.PS_RUNNING);
		}

	}

	protected override void DidSwipeDown(InputManager.MyInput input){}

	protected override void DidSwipeLeft(InputManager.MyInput input){}

	protected override void DidSwipeRight(InputManager.MyInput input){}

	protected override void DidSwipeUp(InputManager.MyInput input){}

	public override void OnCollision(ControllerColliderHit hit)
	{
		if(!SurtidorCollision(hit) && !ProjecticleCollision(hit) && FrontCollision(hit)){
		
		}

	}

	/// <summary>
	/// Solves both lines in the form Ax + By = C with Cramer's rule. For (0,0)-(2,0) and
	/// (1,-5)-(1,5): A1 0, B1 -2, C1 0, A2 10, B2 0, C2 10 and delta 20, giving (1, 0). Exactly
	/// parallel lines throw.
	/// </summary>
	private Vector2 LineIntersectionPoint(Vector2 ps1, Vector2 pe1, Vector2 ps2, Vector2 pe2) 
	{ 
		// Get A,B,C of first line - points : ps1 to pe1 
		float A1 = pe1.y-ps1.y; 
		float B1 = ps1.x-pe1.x; 
		float C1 = A1*ps1.x+B1*ps1.y; 
		
		// Get A,B,C of second line - points : ps2 to pe2 
		float A2 = pe2.y-ps2.y; 
		float B2 = ps2.x-pe2.x; 
		float C2 = A2*ps2.x+B2*ps2.y; 
		
		// Get delta and check if the lines are parallel 
		float delta = A1*B2 - A2*B1; 
		if(delta == 0) 
			throw new System.Exception("Lines are parallel"); 
		
		// now return the Vector2 intersection point 
		return new Vector2( 
			(B2*C1 - B1*C2)/delta, 
			(A1*C2 - A2*C1)/delta 
			); 
	} 
}
