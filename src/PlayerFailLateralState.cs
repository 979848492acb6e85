/*
 * Plays the side crash that ends a second side hit, then switches to dead once the player is
 * grounded. Entry picks the crash direction, clears the power icons, ends the pursuit and runs a
 * downward raycast. An active potion that is not recharging revives the player at once. Updates
 * work like the head-on crash but match the clip by its FailLateral tag.
 */
using UnityEngine;

public class PlayerFailLateralState : BasePlayerState {
	bool isThereGround;
	bool isFalling;
	public PlayerFailLateralState(PlayerStateController pc):base(pc){}
	
	public override void OnEnterState (){
		base.OnEnterState ();

		GlobalData.ui.uiGame.RemoveAllGUIPowers();
		playerController.ResetAllTriggers();
		
		// The crash plays to the left unless the failed change was to the right (changeDir 1);
		// changeDir 0 also gives left.
		if(playerController.changeDir == 1)
			
			
			playerController.animator.SetBool("bFailDirectionLeft", false);
		else
			playerController.animator.SetBool("bFailDirectionLeft", true);
		
		playerController.animator.SetTrigger("tFailLateral");
		isFalling = false;
		if(Physics.Raycast(playerController.transform.position, -Vector3.up, LayerMask.GetMask("POWERUP"))) isThereGround = true;
		else isThereGround = false;
		Game.Instance.playerController.CurrentState.ExitPursuer();

		AudioManager.instance.PlaySoundPlayer("chocar_lateral");
		if( Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex( EPowerType.P_POTION )].IsActive && !(Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex( EPowerType.P_POTION )] as DrinkPowerState).recharging ){
			Game.Instance.worldGenerator.Ressurrect();
		}
	}
	
	public override void OnExitState (){
		base.OnExitState ();
	}
	
	public override void OnUpdate ()
	{
		UpdateRecu();
		playerController.velForward = Vector3.zero;
		playerController.velLateral = Vector3.zero;

		// Gravity starts at 20% of the crash clip, earlier than the 40% at which the fall
		// animation takes over below. Until then velUp stays at zero.
		if(isFalling || (playerController.animator.GetCurrentAnimatorStateInfo(0).IsTag("FailLateral") &&
		   playerController.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.2f)){
			playerController.velUp += Game.Instance.gravity * Time.deltaTime;
		}
		else{
			playerController.velUp = Vector3.zero;
		}
		
		
		// With no ground below, the state switches to the fall animation partway through the side
		// crash. From then on isFalling keeps gravity applied.
		if(!isThereGround && !playerController.character.isGrounded){
			if(playerController.animator.GetCurrentAnimatorStateInfo(0).IsTag("FailLateral")){
				if(playerController.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.4f){
					isFalling = true;
					playerController.animator.SetTrigger("tFall");
				}
			}
		}

		// Touching ground at any point ends the crash in the dead state.
		if(playerController.character.isGrounded){
			playerController.ChangeState(EPlayerState.PS_DEAD);
		}
	}
	
	protected override void DidSwipeDown(InputManager.MyInput input){}
	
	protected override void DidSwipeLeft(InputManager.MyInput input){}
	
	protected override void DidSwipeRight(InputManager.MyInput input){}
	
	protected override void DidSwipeUp(InputManager.MyInput input){}
	
	public override void OnCollision(ControllerColliderHit hit)
	{
		SurtidorCollision(hit);
	}
}
