/*
 * A cow animal that runs a small state machine with idle, moving and dead states, going back and
 * forth between its start position and its waypoint. Init fills the two destinies and has to run
 * before Begin starts the idle state. Each frame OnUpdate forwards to the current state, and
 * controller collisions are forwarded to it as well.
 */
using UnityEngine;
using System.Collections;

public class CowMuu : Animal {
	
	public BoxCollider theCollider;
	
	ECowStates currentStateEnum;
	ECowStates previousStateEnum;
	ECowStates futureStateEnum; 
	
	ECowStates initialState;
	Hashtable stateList;
	BaseCowState currentState;
	protected ECowStates state;
	
	//Destinies properties
	Vector3[] destinies;
	int nextDestiny;
	public int NextDestiny{
		get{
			return nextDestiny;
		}
		set{
			nextDestiny = value;
		}
	}
	
	public Vector3[] Destinies{
		get{
			return destinies;
		}
	}
	
	void Awake () {
		stateList = new Hashtable();
		stateList.Add(ECowStates.COW_IDLE,new CowIdleState(this));
		stateList.Add(ECowStates.COW_MOVING,new CowMoveState(this));
		stateList.Add(ECowStates.COW_DEAD,new CowDeadState(this));
	}
	
	/// <summary>
	/// The old state's exit runs before the new state's enter. newState must be one of the three
	/// states registered in Awake.
	/// </summary>
	public void ChangeState(ECowStates newState)
	{
		previousStateEnum = currentStateEnum;
		futureStateEnum = newState;
		
		if(currentState != null)
		{
			currentState.OnExitState();
		}			
		currentState = stateList[newState] as BaseCowState;
		currentState.OnEnterState();
		currentStateEnum = newState;
	}
	
	override public void Init ()
	{
		destinies = new Vector3[2];
		destinies[0] = transform.position;
		destinies[1] = SetWayPoint;
		nextDestiny = 0;
		
		stayStill = false;
		retarded = false;
	}
	
	override public void Begin ()
	{
		ChangeState(ECowStates.COW_IDLE);
	}
	
	override protected void OnUpdate()
	{
		if (currentState != null)
		{
			currentState.OnUpdate();
		}
		
		// The state logic runs before the base obstacle update.
		base.OnUpdate();
	}

	void OnControllerColliderHit(ControllerColliderHit hit){
		currentState.OnCollision (hit);
	}
}
