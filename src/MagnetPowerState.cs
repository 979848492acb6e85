/*
 * Magnet power timer. OnEnter sets isActive and a duration from GetPowerDuration(POWER_MAG).
 * OnUpdate counts down and calls OnExit at zero, which resets the magnet GUI timing.
 */
using UnityEngine;

public class MagnetPowerState : BasePowerState {

	public MagnetPowerState(PowerStateController p) : base (p){
		powerType = EPowerType.P_MAGNET;
	}

	public override void OnEnter ()
	{
		isActive = true;
		timeRemaining = GlobalData.GetPowerDuration(GlobalData.POWER_MAG);
	}
	
	public override void OnExit ()
	{
		isActive = false;
		timeRemaining = 0;
		
		GlobalData.ui.uiGame.resetTimingPower(UIPower.TYPE.PW_MAGNET);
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
