/*
 * Double-score power. OnEnter sets GlobalData.xMult to 2 and starts the multiplier animation for a
 * duration from GetPowerDuration(POWER_2XSCORE). OnUpdate counts down and calls OnExit at zero,
 * which restores xMult to 1 and resets the GUI timing and animation.
 */
using UnityEngine;

public class X2ScorePowerState : BasePowerState {
	public X2ScorePowerState(PowerStateController p) : base (p){
		powerType = EPowerType.P_X2SCORE;
	}

	public override void OnEnter ()
	{
		isActive = true;
		timeRemaining = GlobalData.GetPowerDuration(GlobalData.POWER_2XSCORE);
		GlobalData.xMult = 2f;
		
		GlobalData.ui.uiGame.DoMultAnimation();
	}
	
	public override void OnExit ()
	{
		isActive = false;
		timeRemaining = 0;
		GlobalData.xMult = 1f;
		GlobalData.ui.uiGame.resetTimingPower(UIPower.TYPE.PW_2X_SCORE);

		GlobalData.ui.uiGame.ResetMultAnimation();
	}

	public override void OnUpdate ()
	{
		if(!isActive)
		{
			return;
		}
				
		if(timeRemaining <= 0)
		{
			OnExit();
			return;
		}
		
		timeRemaining -= Time.deltaTime;
	}
}
