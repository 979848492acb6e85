/*
 * Boots power: the jump boost is timed, and exit restores the jump value captured at construction
 * and resets the matching UI timer.
 */
using UnityEngine;

public class BootsPowerState : BasePowerState {

	Vector3 originalJump;

	public BootsPowerState(PowerStateController p ) : base(p){
		powerType = EPowerType.P_BOOTS;
		originalJump = Game.Instance.playerController.speedJump;
	}
	
	public override void OnEnter(){
		// The 1.3 boost applies only when the power is not already active, so picking boots up
		// again refills the timer instead of stacking.
		if (isActive == false) {
			Game.Instance.playerController.speedJump *= 1.3f;
		}
		isActive = true;
		timeRemaining = GlobalData.GetPowerDuration(GlobalData.POWER_JUMP);
	}

	public override void OnExit(){
		isActive = false;
		timeRemaining = 0;
		Game.Instance.playerController.speedJump = originalJump;
		GlobalData.ui.uiGame.resetTimingPower(UIPower.TYPE.PW_JUMP);
	}
	
	public override void OnUpdate(){

		if (!isActive)
			return;
		
		if (timeRemaining <= 0) {
			OnExit ();
		} else {
			timeRemaining -= Time.deltaTime;
		}

	}
}
