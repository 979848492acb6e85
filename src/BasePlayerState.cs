/*
 * Base state for the player's state machine. Each state holds the shared PlayerStateController,
 * and the current state gets OnEnterState, OnUpdate, OnCollision and OnExitState calls. OnUpdate
 * takes one pending input and routes it to the DidTap and DidSwipe hooks, which subclasses
 * override to ignore or extend. Each protected collision helper tests one kind of hit, switches
 * the controller to a failure state and returns whether it handled the hit, so subclasses chain
 * them with short-circuit &&. EnterPursuer, ExitPursuer and UpdateRecu share timesToDie and
 * fTimeRecu on the controller to count side hits within a timed window.
 */
using UnityEngine;

public class BasePlayerState  {

	protected PlayerStateController playerController;

	public BasePlayerState(PlayerStateController pc){
		playerController = pc;
	}

	/// <summary>
	/// Counts a side hit. The first hit starts the fTimeRecu timer at 0, brings the pursuer in and
	/// returns false. A second hit before UpdateRecu closes its 4-second window switches to
	/// PS_FAILLATERAL, clears the counter, stops the timer at -1 and returns true.
	/// </summary>
	public bool EnterPursuer(){
		playerController.timesToDie += 1;
		if(playerController.timesToDie == 2 ){
			playerController.ChangeState(EPlayerState.PS_FAILLATERAL);
			Game.Instance.playerController.CurrentState.ExitPursuer();
			playerController.timesToDie = 0;
			playerController.fTimeRecu = - 1;
			return true;
		}
		else{
			playerController.fTimeRecu = 0;
			Game.Instance.pursuerController.ChangeState(EPursuerStates.PURSUER_ENTERING);
			return false;
		}
		
	}

	/// <summary>
	/// Clears the hit count and sets fTimeRecu to -1, the value UpdateRecu treats as stopped.
	/// </summary>
	public void ExitPursuer(){
		playerController.timesToDie = 0;
		playerController.fTimeRecu = - 1;
		Game.Instance.pursuerController.ChangeState(EPursuerStates.PURSUER_EXITING);
	}

	public virtual void OnUpdate(){
		InputManager.MyInput input = playerController.Input;
		if(input != null){
			// In the tutorial, an input the swipe tutorial does not accept right now is removed
			// and dropped before dispatch.
			if(GlobalData.isInTutorial && !GlobalData.ui.uiGame.uiSwipe.shouldMoveTutorial(input.input)){
				InputManager.remove(input);
				return;
			}

			switch(input.input){
				case InputManager.INPUT.SWIPE_LEFT:
				DidSwipeLeft(input);
				break;
				case InputManager.INPUT.SWIPE_RIGHT:
				DidSwipeRight(input);
				break;
				case InputManager.INPUT.SWIPE_UP:
				// In the tutorial, up, down and tap end the slowed time: progressive timescale
				// reduction stops, the swipe hint is removed and the time scale returns to 1.
				if (GlobalData.isInTutorial && GlobalData.ui.uiGame.uiSwipe.shouldMoveTutorial(input.input)) {
					GlobalData.ReduceTimescaleProgressive = false;
					GlobalData.ui.uiGame.RemoveSwipeGUI ();
					Time.timeScale = 1f;
				}
				DidSwipeUp(input);
				break;
				case InputManager.INPUT.SWIPE_DOWN:
				if (GlobalData.isInTutorial && GlobalData.ui.uiGame.uiSwipe.shouldMoveTutorial(input.input)) {
					GlobalData.ReduceTimescaleProgressive = false;
					GlobalData.ui.uiGame.RemoveSwipeGUI ();
					Time.timeScale = 1f;
				}
				DidSwipeDown(input);
				break;
				case InputManager.INPUT.TAP:
				if (GlobalData.isInTutorial && GlobalData.ui.uiGame.uiSwipe.shouldMoveTutorial(input.input)) {
					GlobalData.ReduceTimescaleProgressive = false;
					GlobalData.ui.uiGame.RemoveSwipeGUI ();
					Time.timeScale = 1f;
				}
				DidTap(input);
				break;
				// Shirt taps are consumed here in every case; in the tutorial they also mark the
				// shirt as available.
				case InputManager.INPUT.TAP_SHIRT:
				if (GlobalData.isInTutorial && GlobalData.ui.uiGame.uiSwipe.shouldMoveTutorial(input.input)) {
					GlobalData.ReduceTimescaleProgressive = false;
					GlobalData.ui.uiGame.RemoveSwipeGUI ();
					Time.timeScale = 1f;
					GlobalData.shirtAvailableTutorial = true;
				}
				InputManager.remove(input);
				break;
			}
		}
	}

	/// <summary>
	/// The -0.5 test separates a running timer, which starts at 0, from the stopped value -1. After
	/// 4 seconds of accumulated time the pursuit ends and the hit count resets, so two side hits
	/// cause a failure only inside that window.
	/// </summary>
	protected void UpdateRecu(){
		if(playerController.fTimeRecu>= -0.5f){
			playerController.fTimeRecu += Time.deltaTime;
			if(playerController.fTimeRecu >= 4){
				ExitPursuer();
			}
		}
	}

	public virtual void OnEnterState(){

	}

	public virtual void OnExitState(){
	}

	protected virtual void DidTap(InputManager.MyInput input){
		// The shot cooldown shrinks with speed. Mathf.Lerp clamps t = 0.0625*speed - 0.875 to
		// 0..1, so speeds up to 14 wait 0.75 s and speeds of 30 and above wait 0.2 s. Speed 22
		// gives t = 0.5 and a 0.475 s wait. A tap inside the cooldown is not removed.
		if(Time.time - playerController.lastTimeShot >= Mathf.Lerp(0.75f,0.2f, 0.0625f * playerController.speed - .875f)){
			InputManager.remove(input);
			playerController.PlayerShootArrow();
			playerController.animator.SetTrigger("tShootArrow");
		}
	}

	protected virtual void DidSwipeUp(InputManager.MyInput input){
	}

	protected virtual void DidSwipeDown(InputManager.MyInput input){
	}

	protected virtual void DidSwipeLeft(InputManager.MyInput input){
		if(GlobalData.isInTutorial && GlobalData.ui.uiGame.uiSwipe.shouldMoveTutorial(input.input)){
			GlobalData.ReduceTimescaleProgressive = false;
			GlobalData.ui.uiGame.RemoveSwipeGUI();
			Time.timeScale = 1f;
		}

		// With no lane change under way (changeDir 0), a swipe inside a rotation trigger turns the
		// player, and outside one it starts a lane change. While changeDir is non-zero the input
		// is left unremoved.
		if(playerController.changeDir == 0 && playerController.isInsideRotatationTrigger){
			InputManager.remove(input);
			playerController.Rotate(-1);
		}
		else if(!playerController.isInsideRotatationTrigger && playerController.changeDir == 0){
			InputManager.remove(input);
			// almostDieDir and lastPosition record the direction and start point of the change;
			// PlayerAlmostDieState uses them to steer back to the original lane. accumul is zeroed
			// for the new change.
			playerController.changeDir = -1;
			playerController.almostDieDir = -1;
			playerController.accumul = Vector3.zero;
			playerController.lastPosition = playerController.transform.position;
			
			if(playerController.currentStateEnum == EPlayerState.PS_RUNNING || playerController.currentStateEnum == EPlayerState.PS_LAND)
				playerController.animator.SetTrigger("tChangeLineLeft");
			
		}
		
	}

	protected virtual void DidSwipeRight(InputManager.MyInput input){
		if(GlobalData.isInTutorial && GlobalData.ui.uiGame.uiSwipe.shouldMoveTutorial(input.input)){
			GlobalData.ReduceTimescaleProgressive = false;
			GlobalData.ui.uiGame.RemoveSwipeGUI();
			Time.timeScale = 1f;
		}

		// Mirrors DidSwipeLeft with direction +1 and the right-hand animation trigger.
		if(playerController.changeDir == 0 && playerController.isInsideRotatationTrigger){
			InputManager.remove(input);
			playerController.Rotate(1);
		}
		else if(!playerController.isInsideRotatationTrigger && playerController.changeDir == 0){
			InputManager.remove(input);
			playerController.changeDir = 1;
			playerController.almostDieDir = 1;
			playerController.accumul = Vector3.zero;
			playerController.lastPosition = playerController.transform.position;
			
			if(playerController.currentStateEnum == EPlayerState.PS_RUNNING || playerController.currentStateEnum == EPlayerState.PS_LAND)
				playerController.animator.SetTrigger("tChangeLineRight");
			
		}
		
	}

	public virtual void OnCollision(ControllerColliderHit hit){}

	/// <summary>
	/// Checks run in order. Nothing happens in PS_POWERBOW. A DragonEventCollider means PS_HIT.
	/// Projectiles and burn death are left to other handlers. A world-space normal pointing mostly
	/// along -z (z below -0.8) that is nearly level (|y| under 0.2) means PS_FAILFRONT. For
	/// example, (0, 0, -1) fails and (0, 0.5, -0.85) does not.
	/// </summary>
	protected bool FrontCollision(ControllerColliderHit hit){
		if(playerController.currentStateEnum == EPlayerState.PS_POWERBOW)
			return false;

		if(hit.collider.gameObject.GetComponent<DragonEventCollider>() != null && playerController.currentStateEnum != EPlayerState.PS_POWERBOW){
			playerController.ChangeState(EPlayerState.PS_HIT);
			return true;
		}

		if(playerController.currentStateEnum == EPlayerState.PS_POWERBOW)
						return false;

		if(  hit.collider.tag == "Projectile" || playerController.currentStateEnum == EPlayerState.PS_BURN_DEATH)
						return false;

		if(hit.normal.z < -0.8f) {
			if (hit.normal.y < 0.2f &&  hit.normal.y > -0.2f) {
				playerController.ChangeState(EPlayerState.PS_FAILFRONT);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// A collider tagged Surtidor burns the player and returns true. Spikes burn only when struck
	/// from above (normal y over 0.6). That case clears butHurtsLava but still returns false, so
	/// checks chained after it keep running.
	/// </summary>
	protected bool SurtidorCollision(ControllerColliderHit hit ){
		if(playerController.currentStateEnum == EPlayerState.PS_POWERBOW)
			return false;
		if(hit.collider.tag == "Surtidor" ){
			playerController.ChangeState(EPlayerState.PS_BURN_DEATH);
			return true;
		}else if( hit.collider.name.Contains("Spikes")){
			if( hit.normal.y > 0.6f ){
				playerController.butHurtsLava = false;
				playerController.ChangeState(EPlayerState.PS_BURN_DEATH);
			}
		}
		return false;
	}

	/// <summary>
	/// The projectile type is matched exactly with GetType, so subclasses fall through with no
	/// state change. Fire burns; ice and dragon projectiles freeze. Any projectile that has a
	/// BaseProjectile returns true, even when nothing changes.
	/// </summary>
	protected bool ProjecticleCollision( ControllerColliderHit hit ){
		if(playerController.currentStateEnum == EPlayerState.PS_POWERBOW)
						return false;
		if(hit.collider.tag == "Projectile"){
			BaseProjectile proj = hit.collider.gameObject.GetComponent<BaseProjectile>();
			if(proj == null){
				return false;
			}
			if(proj.GetType() == typeof(FireProjecticle)){
				playerController.ChangeState(EPlayerState.PS_BURN_DEATH);
			}else if(proj.GetType() == typeof(IceProjectile)){
				playerController.ChangeState(EPlayerState.PS_FREEZE);
			}else if(proj.GetType() == typeof(DragonProjectile)){
				playerController.ChangeState(EPlayerState.PS_FREEZE);
			}


			return true;
		}
		return false;
	}
	
	/// <summary>
	/// A side hit is a world-space normal with |x| above 0.7 and z above -0.2. It counts toward
	/// EnterPursuer. If that was the second hit, the player has already failed and false is
	/// returned; otherwise almostDieASAP is set and true is returned.
	/// </summary>
	protected bool AlmostDieCollision(ControllerColliderHit hit ){

		if(playerController.currentStateEnum == EPlayerState.PS_POWERBOW)
						return false;
		if(hit.collider.gameObject.GetComponent<DragonEventCollider>() != null ){
			playerController.ChangeState(EPlayerState.PS_HIT);
			return true;
		}


		if(hit.normal.x > 0.7f || hit.normal.x < -0.7f){
			if(hit.normal.z > -0.2f ){
				if(EnterPursuer()) return false;
				playerController.almostDieASAP = true;
				return true;
			}
		}


		return false;
	}

	/// <summary>
	/// Direction 1 gives the player's right; any other value, 0 included, gives the left.
	/// </summary>
	protected Vector3 GetCorrectDir(int dir){
		return (dir == 1?playerController.transform.right.normalized:-playerController.transform.right.normalized);
	}
	
	/// <summary>
	/// Same choice as GetCorrectDir, projected onto the ground plane as (x, z) and renormalized.
	/// </summary>
	protected Vector2 GetCorrectDir2(int dir){
		return (dir == 1?new Vector2(playerController.transform.right.x, playerController.transform.right.z).normalized:-new Vector2(playerController.transform.right.x, playerController.transform.right.z).normalized);
	}
}
