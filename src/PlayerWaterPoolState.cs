/*
 * Drowning state: on entry it clears power icons and triggers, plays a pooled water drop particle
 * effect 4 units above the player, starts a 2-second countdown and plays a splash sound; a potion
 * that is active and not recharging triggers a resurrection. Each update holds the player still
 * and switches to the dead state when the countdown ends; swipes and collisions are ignored.
 */
using UnityEngine;

public class PlayerWaterPoolState : BasePlayerState {

	private GameObject particleDrop;
	private float TimeUntilDead;
	
	public PlayerWaterPoolState(PlayerStateController pc) : base(pc){
		
	}
	
	public override void OnEnterState()
	{
		base.OnEnterState();

		GlobalData.ui.uiGame.RemoveAllGUIPowers();

		playerController.ResetAllTriggers();
		particleDrop = Game.Instance.factory.GetObject("Water PS DROP");
		
		Vector3 pos = playerController.transform.position;
		pos.y += 4;

		// LookRotation(Vector3.up) points the effect's forward axis straight up.
		particleDrop.transform.rotation = Quaternion.LookRotation(Vector3.up);
		particleDrop.transform.position = pos;
		particleDrop.SetActive(true);

		particleDrop.particleSystem.Clear();
		particleDrop.particleSystem.Play();
		
		TimeUntilDead = 2.0f;

		if (Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_POTION)].IsActive) {
			if (!((DrinkPowerState)Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_POTION)]).recharging) {
				Game.Instance.worldGenerator.Ressurrect();
			}
		}

		AudioManager.instance.PlaySoundPlayer ("caer al agua", 1f);
	}
	
	public override void OnExitState()
	{
		if (particleDrop)
			particleDrop.SetActive(false);
	}
	
	public override void OnUpdate()
	{
		UpdateRecu();
		playerController.velForward = Vector3.zero;
		playerController.velUp = Vector3.zero;
		
		// The dead state is requested on the first update after the countdown reaches zero, about
		// 2 seconds after entry.
		if (TimeUntilDead <= 0)
		{
			playerController.ChangeState(EPlayerState.PS_DEAD);
		}
		else
		{
			TimeUntilDead -= Time.deltaTime;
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

	public override void OnCollision (ControllerColliderHit hit)
	{

	}
}
