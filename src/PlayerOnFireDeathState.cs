/*
 * Burning death: entry launches the player, triggers the burn animation, optionally starts a lava
 * trail particle when butHurtsLava is set, exits the pursuer and plays a sound; a potion that is
 * active and not recharging triggers a resurrection. Each update applies gravity and, on first
 * touching ground while falling, triggers the burn-landing animation and sets a one-second timer.
 * That timer only counts down while the "burn_ground" clip plays, after which the player goes to
 * the dead state.
 */
using UnityEngine;

public class PlayerOnFireDeathState : BasePlayerState {

	private bool lastGrounded;
	private ParticleSystem trailLava;
	private float timeToDead;

	public PlayerOnFireDeathState(PlayerStateController pc) : base(pc){
		
	}
	
	public override void OnEnterState()
	{
		base.OnEnterState();

		GlobalData.ui.uiGame.RemoveAllGUIPowers();

		// TransformDirection turns the local (0, 25, 15) into world space: 25 along the player's
		// up axis and 15 along its forward axis, all stored in velUp.
		playerController.velUp = playerController.transform.TransformDirection(new Vector3(0f,25,15));
		playerController.velLateral = Vector3.zero;

		// -1 marks that no landing has happened yet; if burn_ground plays before the landing
		// branch sets 1, the non-positive value sends the player straight to the dead state.
		timeToDead = -1f;

		playerController.ResetAllTriggers();
		playerController.animator.SetTrigger( "tBurnAss" );

		trailLava = null;
		if (playerController.butHurtsLava) {
			GameObject lava = Game.Instance.factory.GetObject ("Lava PS TRIAL");
			lava.SetActive(true);
			trailLava = lava.particleSystem;
			trailLava.Clear();
			trailLava.Play();
		}
		lastGrounded = playerController.character.isGrounded;

		Game.Instance.playerController.CurrentState.ExitPursuer ();

		AudioManager.instance.PlaySoundPlayer ("NETHER_Tocar lava Morir", 1f);

		if (Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_POTION)].IsActive) {
			if (!((DrinkPowerState)Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_POTION)]).recharging) {
				Game.Instance.worldGenerator.Ressurrect();
			}
		}
	}
	
	public override void OnExitState()
	{
		if (playerController.butHurtsLava && trailLava) {
			trailLava.gameObject.SetActive (false);
		}
		// butHurtsLava is set back to true on every exit, whatever value it had on entry.
		playerController.butHurtsLava = true;
		base.OnExitState();
	}
	
	public override void OnUpdate()
	{
		UpdateRecu();
		
		playerController.velForward = Vector3.zero;
		
		// Gravity - set velUp
		playerController.velUp += Game.Instance.gravity * Time.deltaTime;
		if( playerController.character.isGrounded && playerController.velUp.y < 0 ) {
			// The clip check keeps the landing from firing again once burn_ground plays, which
			// would otherwise reset timeToDead to 1 every frame.
			if( !playerController.animator.GetCurrentAnimatorStateInfo(0).IsName( "burn_ground" ) )
			{
				playerController.velUp = Vector3.zero;
				playerController.velLateral = Vector3.zero;
				playerController.animator.SetTrigger( "tBurnLand" );
				timeToDead = 1f;
			}
		}

		// The trail follows the player only when it was started on entry.
		if (trailLava) {
			trailLava.transform.position = playerController.transform.position;
		}
		lastGrounded = playerController.character.isGrounded;

		if (playerController.animator.GetCurrentAnimatorStateInfo (0).IsName ("burn_ground")) {
			if (timeToDead > 0) {
				timeToDead -= Time.deltaTime;
			} else {
				playerController.ChangeState( EPlayerState.PS_DEAD );
			}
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
		// If it falls down
		if (hit.collider.tag == "Surtidor" && playerController.velUp.y <= 0) {
			playerController.ChangeState( EPlayerState.PS_BURN_DEATH );
		}
	}
}
