/*
 * Landing state of the player: on entry it clears animator triggers and fires the land animation.
 * Each update keeps forward speed, applies gravity, drops to the fall state when not grounded and
 * switches to running once the "land" clip is past 90%. Swipe down slides, swipe up jumps only
 * when grounded, and collisions run through the shared checks in a fixed order, stopping at the
 * first that returns true.
 */
using UnityEngine;

public class PlayerLandState : BasePlayerState {

	public PlayerLandState(PlayerStateController pc) : base(pc){
		
	}

	public override void OnEnterState()
	{
		base.OnEnterState();
		playerController.ResetAllTriggers();
		playerController.animator.SetTrigger( "tLand" );
	}
	
	public override void OnExitState()
	{
		base.OnExitState();
	}

	public override void OnUpdate()
	{
		UpdateRecu();

		playerController.velForward = playerController.transform.forward * playerController.speed;
		
		// Gravity - set velUp
		playerController.velUp += Game.Instance.gravity * Time.deltaTime;
		
		if( playerController.character.isGrounded )
		{
			// While grounded, a fixed downward push of 10 replaces the gravity added above, so
			// velUp never keeps growing on the ground.
			playerController.velUp = -Vector3.up * 10.0f;
		}
		else // Else, we change to fall state
		if( !playerController.character.isGrounded ) // If we are not grounded, means we are falling
		{
			playerController.ChangeState( EPlayerState.PS_FALL );
		}

		// normalizedTime above 0.9 means the layer-0 clip is over 90% played; the name check keeps
		// another clip's progress from ending the landing.
		if( playerController.animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9 )
		{
			if( playerController.animator.GetCurrentAnimatorStateInfo(0).IsName( "land" ) )
			{
				playerController.ChangeState( EPlayerState.PS_RUNNING );
			}
		}

		base.OnUpdate();
	}

	protected override void DidSwipeDown(InputManager.MyInput input)
	{
		base.DidSwipeDown (input);
		playerController.ChangeState( EPlayerState.PS_SLIDE );
	}

	protected override void DidSwipeLeft(InputManager.MyInput input)
	{
		base.DidSwipeLeft (input);
	}
	
	protected override void DidSwipeRight(InputManager.MyInput input)
	{
		base.DidSwipeRight (input);
	}
	
	protected override void DidSwipeUp(InputManager.MyInput input)
	{
		base.DidSwipeUp (input);
		if( playerController.character.isGrounded )
		{
			// The swipe is consumed from InputManager before switching to the jump state.
			InputManager.remove( input );
			playerController.ChangeState( EPlayerState.PS_JUMP );
		}
	}

	public override void OnCollision (ControllerColliderHit hit)
	{
		if( SurtidorCollision( hit ) ) return;
		
		if( ProjecticleCollision( hit ) ) return;
		
		if( FrontCollision( hit ) ) return;
		
		if( AlmostDieCollision( hit ) ) return;
	}
}
