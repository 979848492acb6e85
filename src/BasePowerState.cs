/*
 * Base for timed power-ups: it holds the power's type, remaining time and active flag for
 * subclasses to set, plus a controller reference and empty enter, exit and update hooks to
 * override.
 */
using UnityEngine;

public class BasePowerState {
	
	protected EPowerType powerType;
	protected float timeRemaining;
	protected bool isActive;
	
	public bool IsActive{
		get{ return isActive;}
	}
	
	public float TimeRemaining{
		get{ return timeRemaining;}
	}
	
	public EPowerType PowerType{
		get{ return powerType; }
	}

	protected PowerStateController powerController;

	public BasePowerState(PowerStateController p){
		powerController = p;

	}

	public virtual void OnEnter(){
		
	}
	
	public virtual void OnExit(){
		
	}
	
	public virtual void OnUpdate(){
		
	}
}
