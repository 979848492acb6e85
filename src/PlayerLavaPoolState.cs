/*
 * Death in a lava pool: on entry it clears the power icons and triggers, places a pooled lava drop
 * particle effect 4 units behind and 5 above the player, plays it and starts a 2-second countdown.
 * A potion that is active and not recharging makes the world generator resurrect. Each update
 * holds the player still and switches to the dead state when the countdown ends; swipes and
 * collisions are ignored.
 */
using UnityEngine;

public class PlayerLavaPoolState : BasePlayerState {

	private GameObject particleDrop;
	private float TimeUntilDead;
	
	public PlayerLavaPoolState(PlayerStateController pc) : base(pc){
		
	}
	
	public override void OnEnterState()
	{
		base.OnEnterState();

		GlobalData.ui.uiGame.RemoveAllGUIPowers();

		playerController.ResetAllTriggers();
		particleDrop = Game.Instance.factory.GetObject("Lava PS DROP");

		Vector3 pos = playerController.transform.position - playerController.transform.forward * 4;
		pos.y += 5;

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

		AudioManager.instance.PlaySoundPlayer ("caer lava", 1f);
	}
	
	public override void OnExitState()
	{
		// particleDrop is fetched in OnEnterState, so this relies on entry having run first.
		particleDrop.SetActive(false);
	}
	
	public override void OnUpdate()
	{
		UpdateRecu();
		playerController.velForward = Vector3.zero;
		playerController.velUp = Vector3.zero;
		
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
