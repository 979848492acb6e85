/*
 * Freezes the player in ice for two seconds, then switches to dead. Entry stops all motion, shows
 * the ice block and restarts its particles, ends the pursuit, and lets an active potion that is
 * not recharging revive the player at once. Exit hides the ice block again. A Surtidor hit while
 * not moving upward turns the freeze into a burn death.
 */
using UnityEngine;

public class PlayerFreezeDeathState : BasePlayerState {
	bool lastGrounded;
	ParticleSystem trailLava;
	float timeToDead;
	public PlayerFreezeDeathState(PlayerStateController pc):base(pc){}
	
	public override void OnEnterState (){
		base.OnEnterState ();
		GlobalData.ui.uiGame.RemoveAllGUIPowers();
		playerController.velForward = Vector3.zero;
		playerController.velUp = Vector3.zero;
		playerController.velLateral = Vector3.zero;
		// Seconds left before death, counted down in OnUpdate.
		timeToDead = 2;
		playerController.ResetAllTriggers();
		playerController.animator.SetTrigger("tBurnAss");
		playerController.iceBloc.SetActive(true);
		(playerController.iceBloc.transform.GetChild(0)).particleSystem.Clear();
		(playerController.iceBloc.transform.GetChild(0)).particleSystem.Play();
		
		
		lastGrounded = playerController.character.isGrounded;
		Game.Instance.playerController.CurrentState.ExitPursuer();
		if( Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex( EPowerType.P_POTION )].IsActive && !(Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex( EPowerType.P_POTION )] as DrinkPowerState).recharging ){
			Game.Instance.worldGenerator.Ressurrect();
		}
	}
	
	public override void OnExitState (){
		playerController.iceBloc.SetActive(false);
		base.OnExitState ();
	}
	
	public override void OnUpdate ()
	{
		UpdateRecu();
		playerController.velForward = Vector3.zero;
		playerController.velLateral = Vector3.zero;
		// Only vertical motion continues, so a frozen player still falls.
		playerController.velUp += Game.Instance.gravity * Time.deltaTime;
	
		
		lastGrounded = playerController.character.isGrounded;
		
		
		// The switch happens on the first update after the timer reaches zero or below.
		if(timeToDead > 0){
			timeToDead -= Time.deltaTime;
		}else{
			playerController.ChangeState(EPlayerState.PS_DEAD);
		}
	}
	
	protected override void DidSwipeDown(InputManager.MyInput input)
	{
		
	}
	
	protected override void DidSwipeLeft(InputManager.MyInput input)
	{
		
	}
	
	protected override void DidSwipeRight(InputManager.MyInput input)
	{
	}
	
	protected override void DidSwipeUp(InputManager.MyInput input)
	{
	}
	
	public override void OnCollision(ControllerColliderHit hit)
	{
		if(hit.collider.tag == "Surtidor" && playerController.velUp.y <=0 ){
			playerController.ChangeState(EPlayerState.PS_BURN_DEATH);
		}
	}
}
