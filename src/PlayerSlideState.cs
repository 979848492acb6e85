/*
 * Sliding state: entry sets the character collider and matching animator float parameters, fires
 * the slide animation and plays a sound. Each update copies the animator's collider height, center
 * y and radius back onto the character controller, so the animator parameters drive the collider
 * shape during the slide. It keeps forward speed and gravity and returns to running once the slide
 * clip is past 87%; exit writes the same collider values again. Unlike running, losing ground here
 * does not switch to falling.
 */
using UnityEngine;

public class PlayerSlideState : BasePlayerState {
	
	public PlayerSlideState(PlayerStateController pc) : base(pc){
		
	}
	
	public override void OnEnterState()
	{
		base.OnEnterState();

		// So we dont loose all speedY when doing slide
		if( playerController.previousStateEnum == EPlayerState.PS_JUMP || playerController.previousStateEnum == EPlayerState.PS_FALL )
		{
			// When coming from a jump or fall, velUp is replaced by speedSlide converted from
			// local to world space.
			playerController.velUp = playerController.transform.TransformDirection( playerController.speedSlide );
		}
		
		// Entry and exit use the same height 4.3, radius 0.95 and center y 2.02 for both collider
		// and animator parameters, so the first update reads back the same shape.
		playerController.character.height = 4.3f;
		playerController.character.radius = 0.95f;

		Vector3 newCenter = playerController.character.center;
		newCenter.y = 2.02f;
		playerController.character.center = newCenter;
		
		playerController.animator.SetFloat( "cColliderHeight" , 4.3f );
		playerController.animator.SetFloat( "cColliderY" , 2.02f );
		playerController.animator.SetFloat( "cColliderRadius" , 0.95f );
			
		playerController.ResetAllTriggers();
		playerController.animator.SetTrigger( "tSlide" );

		AudioManager.instance.PlaySoundPlayer ("deslizar_suelo_tierra", 1f);
	}
	
	public override void OnExitState()
	{
		base.OnExitState();

		Vector3 newCenter = playerController.character.center;
		newCenter.y = 2.02f;
		playerController.character.center = newCenter;
		
		playerController.character.radius = 0.95f;
		playerController.character.height = 4.3f;
		
		playerController.animator.SetFloat( "cColliderHeight" , 4.3f );
		playerController.animator.SetFloat( "cColliderY" , 2.02f );
		playerController.animator.SetFloat( "cColliderRadius" , 0.95f );
	}
	
	public override void OnUpdate()
	{
		UpdateRecu();

		// Whatever values these animator parameters hold become the collider shape every frame.
		float height = playerController.animator.GetFloat( "cColliderHeight" );
		float centerY = playerController.animator.GetFloat( "cColliderY" );
		
		playerController.character.height = height;

		Vector3 newCenter = playerController.character.center;
		newCenter.y = centerY;
		playerController.character.center = newCenter;

		playerController.character.radius = playerController.animator.GetFloat( "cColliderRadius" );
		
		playerController.velForward = playerController.transform.forward * playerController.speed;
		
		// Gravity - set velUp
		playerController.velUp += Game.Instance.gravity * Time.deltaTime;
		
		if( playerController.character.isGrounded )
		{
			// While grounded, the fixed downward push of 10 replaces the accumulated gravity.
			playerController.velUp = -Vector3.up * 10.0f;
		}
		
		// Over 87% of the slide clip the state returns to running; the name check keeps another
		// clip's progress from counting.
		if( playerController.animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.87f )
		{
			if( playerController.animator.GetCurrentAnimatorStateInfo(0).IsName( "slide" ) )
			{
				playerController.ChangeState( EPlayerState.PS_RUNNING );
			}
		}

		base.OnUpdate();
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
			// The swipe is consumed from InputManager before switching to jump.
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
