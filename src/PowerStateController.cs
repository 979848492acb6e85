/*
 * Owns one state object per power type, indexed by the enum's integer value. InitPowers must run
 * before the other instance methods; it fills six of the eight slots and the rest stay null, which
 * update, activation and stop all skip. Activating calls the power's OnEnter; stopping calls
 * OnExit on every non-null power.
 */
using UnityEngine;

public class PowerStateController : MonoBehaviour {
	
	BasePowerState[] powers;

	public BasePowerState[] Powers{
		get{return powers;}
	}

	public void InitPowers(){

		powers = new BasePowerState[8];
		
		powers[GetIndex(EPowerType.P_MAGNET)] = new MagnetPowerState(this);
		powers[GetIndex(EPowerType.P_X2COINS)] = new X2CoinsPowerState(this);
		powers[GetIndex(EPowerType.P_X2SCORE)] = new X2ScorePowerState(this);
		powers[GetIndex(EPowerType.P_BOOTS)] = new BootsPowerState(this);
		powers[GetIndex(EPowerType.P_HIGHARROW)] = new PowerBowState(this);
		powers[GetIndex(EPowerType.P_POTION)] = new DrinkPowerState(this);
	}

	public void OnUpdate(){

		for( int i = 0 ; i < powers.Length ; i ++ ){
			if( powers[i] == null )
				continue;
			powers[i].OnUpdate();
		}
	}

	public void ActivatePower( EPowerType pType ){

		if( powers[ GetIndex(pType) ] == null )
			return;
		
		powers[ GetIndex(pType) ].OnEnter();
	}

	public void StopAllPowers(){
		for( int i = 0 ; i < powers.Length ; i ++ ){
			if( powers[i] == null )
				continue;
			
			powers[i].OnExit();
		}
	}

	public static int GetIndex( EPowerType t ){
		return (int)t;
	}

}
