/*
 * Launches the player with the controller's jump vector, keeps forward speed and adds gravity. The
 * jump ends in landing when the player touches ground, or in the fall state late in the jump
 * animation. Input stays live through base.OnUpdate, and all four collision checks apply.
 */
using UnityEngine;

public class PlayerJumpState : BasePlayerState {
	public PlayerJumpState(PlayerStateController pc):base(pc){}
	

	public override void OnEnterState (){
		base.OnEnterState ();
		// speedJump is in the player's local space; TransformDirection turns it into world space
		// so the jump follows the player's facing.
		playerController.velUp = playerController.transform.TransformDirection(playerController.speedJump);
		playerController.ResetAllTriggers();
		playerController.animator.SetTrigger("tJump");

		// With the boots power on, the jump plays the power-up's sound.
		if(playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_BOOTS)].IsActive){
			AudioManager.instance.PlaySoundPlayer("Powerup_salto");
		}

	}

	

	public override void OnExitState (){
		base.OnExitState ();
	}
	
	public override void OnUpdate ()
	{
		UpdateRecu();

		playerController.velForward = playerController.transform.forward*playerController.speed;
		playerController.velUp += Game.Instance.gravity * Time.deltaTime;
		if(playerController.character.isGrounded){
			playerController.ChangeState(EPlayerState.PS_LAND);
			playerController.velUp = -Vector3.up*10;
		}
		// Past 90% of the jump clip, control passes to the fall state, which keeps gravity and
		// picks running or landing on contact.
		if(playerController.animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f){
		   if(playerController.animator.GetCurrentAnimatorStateInfo(0).IsName("jump")){
				playerController.ChangeState(EPlayerState.PS_FALL);
			}
		}
		base.OnUpdate();
	}
	
	/// <summary>
	/// A downward swipe cuts the jump short and starts a slide.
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
	/// Only the empty base hook runs, so a second jump is not possible.
	/// </summary>
	protected override void DidSwipeUp(InputManager.MyInput input){
		base.DidSwipeUp(input);
	}

	public override void OnCollision(ControllerColliderHit hit)
	{
		if(!SurtidorCollision(hit) && !ProjecticleCollision(hit) && !FrontCollision(hit) && !AlmostDieCollision(hit)){


		}
	}
}
