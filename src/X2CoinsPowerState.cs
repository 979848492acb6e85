/*
 * Double-coins power timer. OnEnter sets isActive and a duration from
 * GetPowerDuration(POWER_2XCOIN). OnUpdate counts down and calls OnExit at zero, which resets the
 * GUI timing.
 */
using UnityEngine;

public class X2CoinsPowerState : BasePowerState {


	public X2CoinsPowerState(PowerStateController p) : base (p){
		powerType = EPowerType.P_X2COINS;
	}

	public override void OnEnter ()
	{
		isActive = true;
		timeRemaining = GlobalData.GetPowerDuration(GlobalData.POWER_2XCOIN);
	}
	
	public override void OnExit ()
	{
		isActive = false;
		timeRemaining = 0;
		
		GlobalData.ui.uiGame.resetTimingPower(UIPower.TYPE.PW_2X_COINS);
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
