/*
 * Drives a spider through a table of state objects created in Awake; ChangeState exits the current
 * one and enters the new one, OnUpdate ticks it before the base update, and controller hits go to
 * it as well. Init builds a two-point patrol from the start position and SetWayPoint and starts a
 * looping walking sound.
 */
using UnityEngine;
using System.Collections;

public class Spider : Animal 
{
	public enum BEHAVIOUR
	{
		BEHAVIOUR_GROUND,
		BEHAVIOUR_WEB,
	};
	public BEHAVIOUR behaviour;
	
	public BoxCollider theCollider;
	
	//Internal variables for state machine
	ESpiderStates currentStateEnum;
	ESpiderStates previousStateEnum;
	ESpiderStates futureStateEnum;
	ESpiderStates initialState;
	
	Hashtable stateList;
	BaseSpiderState currentState;

	#region Properties
	protected ESpiderStates state;

	int nextDestiny;
	public int NextDestiny
	{
		get { return nextDestiny; }
		set { nextDestiny = value; }
	}
	
	Vector3[] destinies;
	public Vector3[] Destinies
	{
		get { return destinies; }
	}
	#endregion
	
	void Awake()
	{
		//Configure state machine
		stateList  = new Hashtable();
		stateList.Add(ESpiderStates.SPIDER_IDLE,  	new SpiderIdleState(this));
		stateList.Add(ESpiderStates.SPIDER_MOVING,	new SpiderMoveState(this));
		stateList.Add(ESpiderStates.SPIDER_DEAD,	new SpiderDeadState(this));
		stateList.Add(ESpiderStates.SPIDER_ATTACK,	new SpiderAttackState(this));
	}

	public void ChangeState(ESpiderStates newState)
	{
		previousStateEnum = currentStateEnum;
		futureStateEnum = newState;

		if (currentState != null)
			currentState.OnExitState();
		
		// newState must be a key added in Awake, and each state object is reused across entries.
		currentState = stateList[newState] as BaseSpiderState;
		currentState.OnEnterState();
		
		currentStateEnum = newState;
	}

	public override void	Init()
	{
		destinies = new Vector3[2];
		destinies[0] = this.transform.position;
		destinies[1] = this.SetWayPoint;
		nextDestiny = 0;
		
		stayStill = false;
		retarded = false;

		//AUDIO
		if(audio != null)
		{
			audio.loop = true;
			// Matched against the exact object name; any other name gets the second clip.
			if(gameObject.name == "ANIMAL Spider Ground")
			{
				audio.clip = AudioManager.instance.dClips["PRADERA_Aran_a caminando"];
			}
			else
			{
				audio.clip = AudioManager.instance.dClips["NIEVE_Aran_a caminando"];
			}
			audio.Play();
		}

		if(gameObject.name.Contains("Cow"))
		{
			Debug.Log("Hauria de sortir la vaca!");
		}

	}

	public override void	Begin()
	{
		// Only ground spiders enter a state here; for the web behaviour currentState stays null,
		// so OnUpdate ticks nothing until ChangeState is called.
		if(behaviour == BEHAVIOUR.BEHAVIOUR_GROUND)
		{
			ChangeState(ESpiderStates.SPIDER_IDLE);
		}
	}

	protected override void	OnUpdate ()
	{
		//Update actual state
		if(currentState!=null)
			currentState.OnUpdate();

		base.OnUpdate();
	}

	void OnControllerColliderHit (ControllerColliderHit hit)
	{
		currentState.OnCollision(hit);		
	}
}
