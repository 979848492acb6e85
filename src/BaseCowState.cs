/*
 * Base for cow states: it holds the owning CowMuu and gives empty enter, exit, update and
 * collision hooks to override.
 */
using UnityEngine;

public class BaseCowState {

	protected CowMuu cow;
	
	public BaseCowState(CowMuu c){this.cow = c;}
	
	public virtual void OnEnterState(){}
	public virtual void OnExitState(){}
	public virtual void OnUpdate(){}
	public virtual void OnCollision(ControllerColliderHit hit){}
}
