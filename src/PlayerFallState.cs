/*
 * Airborne state that keeps forward speed and adds gravity. On touching ground it goes to running
 * if the fall began grounded, or to landing if it began in the air. Input is still handled, and
 * all four collision checks apply.
 */
using UnityEngine;

public class PlayerFallState : BasePlayerState {
	bool initialGrounded;
	public PlayerFallState(PlayerStateController pc):base(pc){}

	public override void OnEnterState (){
		base.OnEnterState ();
		// Captured once on entry; it fixes which of the two ground checks below can fire.
		initialGrounded = playerController.character.isGrounded;
		playerController.ResetAllTriggers();
		playerController.animator.SetTrigger("tFall");
	}

	public override void OnExitState (){
		base.OnExitState ();
	}

	public override void OnUpdate ()
	{
		UpdateRecu();

		playerController.velForward = playerController.transform.forward*playerController.speed;
		playerController.velUp += Game.Instance.gravity * Time.deltaTime;
		if(initialGrounded && playerController.character.isGrounded){
			playerController.ChangeState(EPlayerState.PS_RUNNING);
			// A small downward velocity keeps the controller pressed to the ground after the
			// switch.
			playerController.velUp = -Vector3.up*10;
		}
		if(!initialGrounded && playerController.character.isGrounded){
			playerController.ChangeState(EPlayerState.PS_LAND);
			playerController.velUp = -Vector3.up*10;
		}
		base.OnUpdate();
	}
	
	/// <summary>
	/// The slide starts even in mid-air.
	/// </summary>
	protected override void DidSwipeDown(InputManager.MyInput input){
		base.DidSwipeDown(input);
		playerController.ChangeState(EPlayerState.PS_SLIDE);
	}

	protected override void DidSwipeLeft(InputManager.MyInput input){
		base.DidSwipeLeft(input);
	}

	protected override void DidSwipeRight(InputManager.MyInput input){
		base.DidSwipeRight(input);
	}

	/// <summary>
	/// A jump needs ground contact; base.DidSwipeUp does nothing.
	/// </summary>
	protected override void DidSwipeUp(InputManager.MyInput input){
		base.DidSwipeUp(input);
		if(playerController.character.isGrounded){
			InputManager.remove(input);
			playerController.ChangeState(EPlayerState.PS_JUMP);
		}
	}

	public override void OnCollision(ControllerColliderHit hit)
	{
		if(!SurtidorCollision(hit) && !ProjecticleCollision(hit) && !FrontCollision(hit) && !AlmostDieCollision(hit)){


		}
	}
}
