/*
 * Plays the head-on crash and switches to dead once the player is grounded. On entry it clears the
 * power icons, ends the pursuit and runs a downward raycast; an active potion that is not
 * recharging revives the player at once. Each update holds the player in place until partway
 * through the crash animation, then lets gravity act.
 */
using UnityEngine;

public class PlayerFailFrontState : BasePlayerState {
	bool isThereGround;
	bool isFalling;
	public PlayerFailFrontState(PlayerStateController pc):base(pc){}

	public override void OnEnterState (){
		base.OnEnterState ();
		GlobalData.ui.uiGame.RemoveAllGUIPowers();
		playerController.ResetAllTriggers();
		playerController.animator.SetTrigger("tFailFront");

		isFalling = false;

		// isThereGround decides, in OnUpdate, whether the fall animation takes over.
		if(Physics.Raycast(playerController.transform.position, -Vector3.up,LayerMask.GetMask("POWERUP"))) isThereGround = true;
		else isThereGround = false;

		Game.Instance.playerController.CurrentState.ExitPursuer();

		AudioManager.instance.PlaySoundPlayer("chocar_metal_caida");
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

		// Gravity acts only once the player is falling or 40% into the failfront clip. Before
		// that, velUp is held at zero so the player hangs at the crash point.
		if(isFalling || (playerController.animator.GetCurrentAnimatorStateInfo(0).IsName("failfront") &&
		   playerController.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.4f)){
			playerController.velUp += Game.Instance.gravity * Time.deltaTime;
		}
		else{
			playerController.velUp = Vector3.zero;
		}


		// With nothing below, reaching 40% of the clip switches to the fall animation and sets
		// isFalling for good.
		if(!isThereGround && !playerController.character.isGrounded){
			if(playerController.animator.GetCurrentAnimatorStateInfo(0).IsName("failfront")){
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
		SurtidorCollision(hit);
	}
}
