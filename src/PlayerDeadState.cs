/*
 * Stops the player on death. Outside the tutorial it ends the pursuit and shows the save-me panel,
 * and an active potion that is not recharging revives the player at once. In the tutorial the
 * player revives right away. Updates, input and collisions do nothing in this state.
 */
using UnityEngine;

public class PlayerDeadState : BasePlayerState {

	public PlayerDeadState(PlayerStateController p):base(p){}

	public override void OnEnterState (){
		// All three velocity parts are zeroed so the body stays where it fell.
		playerController.velUp = Vector3.zero;
		playerController.velForward = Vector3.zero;
		playerController.velLateral = Vector3.zero;
		if(!GlobalData.isInTutorial){
			Game.Instance.ui.uiGame.uiSaveMe.gameObject.SetActive(true);
			Game.Instance.ui.uiGame.ShowSaveMe();
			Game.Instance.playerController.CurrentState.ExitPursuer();

		}
		else{
			Game.Instance.worldGenerator.Ressurrect();
		}

		// Outside the tutorial, an active potion that is not recharging revives the player
		// immediately.
		if( !GlobalData.isInTutorial && Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex( EPowerType.P_POTION )].IsActive && !(Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex( EPowerType.P_POTION )] as DrinkPowerState).recharging ){
				Game.Instance.worldGenerator.Ressurrect();
		}
	}

	public override void OnExitState (){
	}
	
	public override void OnUpdate ()
	{
	}

	
	protected override void DidSwipeDown(InputManager.MyInput input){}

	protected override void DidSwipeLeft(InputManager.MyInput input){}

	protected override void DidSwipeRight(InputManager.MyInput input){}

	protected override void DidSwipeUp(InputManager.MyInput input){}

	public override void OnCollision(ControllerColliderHit hit)
	{
	}
}
