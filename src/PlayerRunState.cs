/*
 * Running state: each update moves the player forward at the controller's speed, applies gravity,
 * and switches to falling as soon as the character is not grounded. Swipe down slides, swipe up
 * jumps only when grounded, and collisions run through the shared checks in order, stopping at the
 * first that handles the hit.
 */
using UnityEngine;

public class PlayerRunState : BasePlayerState {
	
	public PlayerRunState(PlayerStateController pc) : base(pc){
		
	}

	public override void OnEnterState()
	{
		base.OnEnterState();
		
		// Triggers are reset and the run trigger fired only when the run clip is not already
		// playing.
		if( !playerController.animator.GetCurrentAnimatorStateInfo(0).IsName( "run" ) )
		{
			playerController.ResetAllTriggers();
			playerController.animator.SetTrigger( "tRun" );
		}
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
			// A fixed downward push of 10 replaces the gravity added above while grounded, so
			// velUp never keeps growing.
			playerController.velUp = -Vector3.up * 10.0f;
		}

		// Else, we change to fall state
		if( !playerController.character.isGrounded ) // If we are not grounded, means we are falling
		{
			// Any frame without ground contact leaves running for the fall state.
			playerController.ChangeState( EPlayerState.PS_FALL );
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
