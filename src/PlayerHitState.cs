/*
 * Plays the hit from a DragonEventCollider and switches to dead once the player is grounded. Entry
 * clears the power icons, ends the pursuit, and lets an active potion that is not recharging
 * revive the player at once. Updates hold the player still until 40% into the failfront02 clip,
 * then apply gravity.
 */
using UnityEngine;

public class PlayerHitState : BasePlayerState {
	bool isThereGround;
	bool isFalling;
	public PlayerHitState(PlayerStateController pc):base(pc){}
	
	public override void OnEnterState (){
		base.OnEnterState ();
		GlobalData.ui.uiGame.RemoveAllGUIPowers();
		playerController.ResetAllTriggers();
		playerController.animator.SetTrigger("tFailFront2");
		
		isFalling = false;
		
		// No raycast is run here, and ground below is always taken as absent. If the player is
		// still airborne at 40% of the clip, the fall animation takes over.
		isThereGround = false;
		Game.Instance.playerController.CurrentState.ExitPursuer();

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
		
		// Before 40% of the clip, velUp is held at zero. isFalling keeps gravity on once the fall
		// animation has replaced the clip.
		if(isFalling || (playerController.animator.GetCurrentAnimatorStateInfo(0).IsName("failfront02") &&
		                playerController.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.4f)){
			playerController.velUp += Game.Instance.gravity * Time.deltaTime;
		}
		else{
			playerController.velUp = Vector3.zero;
		}
		
		
		if(!isThereGround && !playerController.character.isGrounded){
			if(playerController.animator.GetCurrentAnimatorStateInfo(0).IsName("failfront02")){
				if(playerController.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.4f){
					isFalling = true;
					playerController.animator.SetTrigger("tFall");
				}
			}
		}
		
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
		// Only Surtidor contact can change the outcome, turning the hit into a burn death.
		SurtidorCollision(hit);
	}
}
