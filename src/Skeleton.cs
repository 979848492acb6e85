/*
 * Drives a skeleton enemy through a table of state objects: Awake creates one instance per
 * ESkeletonStates value it uses, ChangeState exits the current one and enters the new one, and
 * OnUpdate ticks the current state before the base update. Init must run before any movement,
 * since it builds the two-point patrol between the start position and SetWayPoint; Begin starts in
 * idle. CheckForPlayer, called by the idle and move states, switches to sword-up once the player
 * is close in time.
 */
using UnityEngine;
using System.Collections;

public class Skeleton : Animal 
{
	//Reference objects
	public GameObject goNormal;
	public GameObject goFall;
	public GameObject goDeath;
	
	//Required data
	public Avatar normalAvatar;
	public Avatar FallAvatar;
	public Avatar deathAvatar;
	
	public BoxCollider hitTrigger;
	public BoxCollider thecollider;
	
	//Internal variables for state machine
	ESkeletonStates currentStateEnum;
	ESkeletonStates previousStateEnum;
	ESkeletonStates futureStateEnum;
	ESkeletonStates initialState;
	
	Hashtable stateList;
	BaseSkeletonState currentState;

	#region Properties
	protected ESkeletonStates state;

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


	public BaseSkeletonState	CurrentState
	{
		get { return currentState; }
	}
	#endregion

	void Awake()
	{
		//Configure state machine
		stateList  = new Hashtable();
		stateList.Add(ESkeletonStates.SKE_IDLE,  		new SkeletonIdleState(this));
		stateList.Add(ESkeletonStates.SKE_MOVING,		new SkeletonMoveState(this));
		stateList.Add(ESkeletonStates.SKE_SWORDUP,		new SkeletonSwordUpState(this));
		stateList.Add(ESkeletonStates.SKE_ATTACK,		new SkeletonAttackState(this));
		stateList.Add(ESkeletonStates.SKE_FALLFORWARD,	new SkeletonFallForwardState(this));
		stateList.Add(ESkeletonStates.SKE_DEAD,			new SkeletonDeadState(this));
	}
	
	public void ChangeState(ESkeletonStates newState)
	{
		previousStateEnum = currentStateEnum;
		futureStateEnum = newState;

		if (currentState != null)
			currentState.OnExitState();
		
		// newState must be a key added in Awake; each state object is reused, so its OnEnterState
		// has to reset its own fields.
		currentState = stateList[newState] as BaseSkeletonState;
		currentState.OnEnterState();
		
		currentStateEnum = newState;
	}

	public override void	Init()
	{
		destinies = new Vector3[2];
		destinies[0] = this.transform.position;
		destinies[1] = this.SetWayPoint;
		// Idle advances NextDestiny before moving, so the first move goes to index 1, SetWayPoint,
		// and the next one back to the start.
		nextDestiny = 0;

		retarded = false;
		stayStill = false;
	}
	
	public override void	Begin()
	{
		ChangeState(ESkeletonStates.SKE_IDLE);
	}

	protected override void	OnUpdate ()
	{
		
		//Update actual state
		if(currentState!=null)
			currentState.OnUpdate();

		base.OnUpdate();
	}


	public void	CheckForPlayer()
	{
		//comprobar para el salto del player
		if(Game.Instance.playerController.currentStateEnum == EPlayerState.PS_DEAD || retarded || Game.Instance.playerController.currentStateEnum == EPlayerState.PS_FREEZE)
			return;
		
		Vector2 p = new Vector2(Game.Instance.playerController.transform.position.x, Game.Instance.playerController.transform.position.z);
		Vector2 attacker = new Vector2(transform.position.x, transform.position.z);
		
		float dist = Vector2.Distance(p, attacker);
		
		// Distance on the ground plane only, divided by player speed: 6 units at speed 4 gives 1.5
		// s, which still triggers sword-up.
		float timeInHit = dist/Game.Instance.playerController.speed;
		
		if(timeInHit<=1.5F)
		{
			ChangeState(ESkeletonStates.SKE_SWORDUP);
		}
	}
}
