/*
 * Potion power. OnEnter starts a samarretaDuration timer with a looping sound. When the timer
 * expires with nSamarretes above zero, a 5 second recharge starts and ends in OnExit. With none
 * left, the GUI is removed at once.
 */
using UnityEngine;

public class DrinkPowerState : BasePowerState {
	public bool recharging;
	
	float timeRecharge;
	
	public DrinkPowerState(PowerStateController p) : base (p){
		powerType = EPowerType.P_POTION;
	}
	
	
	public override void OnEnter ()
	{
		isActive = true;
		recharging = false;
		this.timeRecharge = 5f;
		timeRemaining = GlobalData.samarretaDuration;
		AudioManager.instance.soundLoopSource.Play();
	}
	
	public override void OnExit ()
	{
		this.recharging = false;
		this.isActive = false;
		this.timeRemaining = 0;
		
		AudioManager.instance.soundLoopSource.Stop();
		
		// The drink is offered again while any nSamarretes remain; otherwise its GUI is removed.
		if(GlobalData.nSamarretes > 0)
		{
			GlobalData.ui.uiGame.ConvertPower(UIPower.TYPE.DRINK, UIPower.TYPE.DRINK, UIPower.STATUS.WAITING_FOR_PRESS);
		}
		else
		{
			GlobalData.ui.uiGame.RemovePowerGUI(UIPower.TYPE.DRINK, UIPower.STATUS.ACTIVE);
		}
	}

	public override void OnUpdate ()
	{
		// The recharge countdown runs while isActive is false: the expiry branch clears it.
		if(this.recharging)
		{
			this.timeRecharge -= Time.deltaTime;
			if(this.timeRecharge <= 0)
			{
				this.OnExit();
				return;
			}
		}
		if(!this.isActive)
		{
			return;
		}
		
		if(this.timeRemaining <= 0)
		{
			AudioManager.instance.soundLoopSource.Stop();
			
			MissionControl.UpdateMission(MissionControl.MISSION_TYPE.USE_TSHIRT_WITHOUT_DIE, 1);
			
			// With none left, OnExit is not reached from this path, so the GUI is removed here
			// directly.
			if(GlobalData.nSamarretes > 0)
			{
				this.recharging = true;
				this.timeRemaining = 0;
			}
			else
			{
				GlobalData.ui.uiGame.RemovePowerGUI(UIPower.TYPE.DRINK, UIPower.STATUS.ACTIVE);
			}
			this.isActive = false;
			
			return;
		}
		
		this.timeRemaining -= Time.deltaTime;
	}
}
