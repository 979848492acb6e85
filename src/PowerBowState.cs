/*
 * High-arrow power. Entering switches the player to PS_POWERBOW, unless the power is already
 * active, and sets timeRemaining from a height formula. At expiry OnUpdate removes the matching
 * GUI once; OnExit returns the player to PS_RUNNING.
 */
using UnityEngine;

public class PowerBowState : BasePowerState {
	Vector3 originalJump;
	bool hasExited;
	public PowerBowState(PowerStateController p) : base (p){
		powerType = EPowerType.P_HIGHARROW;
	}

	public override void OnEnter ()
	{
		
		if(!isActive)
		{
			Game.Instance.playerController.ChangeState(EPlayerState.PS_POWERBOW);
		}
		
		isActive = true;
		
		float t= 0;
		
		if(GlobalData.powerShootNormal)
			t = GlobalData.GetPowerDuration(GlobalData.POWER_SHOOT);
		else
			t = 15;//quantitat de temps per arribar a dalt 
		
		float heightToReach = 35;//altura objectiu
		
		float g = -heightToReach / ((t+2) * 0.5f);
		
		Vector3 pos = Game.Instance.playerController.transform.position + Vector3.up * 0.7f;
		
		// timeRemaining is the positive root x of 0.5·g·x² + 35·x + pos.y = 0. Example: t = 15
		// gives g ≈ -4.12, and with pos.y = 0.7 the roots are ≈ -0.02 and ≈ 17.02, so 17.02 is
		// used.
		float x1 = (-heightToReach + Mathf.Sqrt(heightToReach*heightToReach - 2*g*pos.y))/g;
		float x2 = (-heightToReach - Mathf.Sqrt(heightToReach*heightToReach - 2*g*pos.y))/g;
		
		float res;
		
		if(x1 > 0)
			res = x1;
		else
			res = x2;
		
		this.timeRemaining = res;
		
		hasExited=false;
		
	}
	
	public override void OnExit ()
	{
		this.isActive = false;
		timeRemaining = 0;
		
		GlobalData.ui.uiGame.resetTimingPower(UIPower.TYPE.PW_SHOOT);
		Game.Instance.playerController.ChangeState(EPlayerState.PS_RUNNING);
	}

	public override void OnUpdate ()
	{
		if(!isActive)
		{
			return;
		}
		
		// hasExited limits GUI removal to one frame, because isActive stays true and OnExit is not
		// called here.
		if(timeRemaining <= 0 && !hasExited)
		{


			if(GlobalData.powerShootNormal)
				GlobalData.ui.uiGame.RemovePowerGUI(UIPower.TYPE.PW_SHOOT, UIPower.STATUS.ACTIVE);
			else
				GlobalData.ui.uiGame.RemovePowerGUI(UIPower.TYPE.INITIAL_SHOT, UIPower.STATUS.WAITING_TO_BECOME_ACTIVE);


			hasExited = true;
			return;
		}
		
		timeRemaining -= Time.deltaTime;
	}
}
