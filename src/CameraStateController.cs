using System.Collections;
using UnityEngine;

/*recibir objeto del jugador, y posicinarse detras del mismo
 posicionar la camara cerca de altura del personaje
 seguir con suavizado al personaje*/
 
public class CameraStateController : MonoBehaviour
{
	public ECameraState currentStateEnum;						// Current simple state enum
	public ECameraState previousStateEnum;						// Previous simple state enum
	public ECameraState futureStateEnum;						// Future simple state enum

	public ECameraState initialState;
	private Hashtable stateList;
		
	private BaseCameraState currentState;
	public float ZOffset = 2;

	public float YOffset = 1.0f;

    public float XDamping = 3.0f;
    public float YDamping = 10.0f;

	public Vector3 rotationOffset = Vector3.zero;
	
	public void Initialize()
	{
		stateList =  new Hashtable();
		stateList.Add (ECameraState.CS_INGAME, new CameraInGameState(this));
		stateList.Add (ECameraState.CS_POWERBOW, new CameraPowerBowState(this));
		
		SetInitialState(initialState);
	}
	
	private void SetInitialState(ECameraState newState)
	{
		// A state missing from the table yields null, leaving the camera idle until ChangeState.
		currentState = stateList[newState] as BaseCameraState;
		if(currentState != null)
			currentState.OnEnter();
		previousStateEnum = newState;
		currentStateEnum = newState;
	}
	
	public void ChangeState(ECameraState newState)
	{
		//cambio de estado
		previousStateEnum = currentStateEnum;
		futureStateEnum = newState;
		if (currentState != null)
			currentState.OnExit ();
		// Unlike the initial state, an unregistered state throws here because OnEnter is called
		// without a null check.
		currentState = stateList[newState] as BaseCameraState;
		currentState.OnEnter();
		currentStateEnum = newState;
	}
	
	void Update()	{
		if(stateList == null || currentState == null)
			return;
		currentState.OnUpdate();
	}

	void LateUpdate(){
		if(stateList == null || currentState == null)
			return;
		currentState.OnLateUpdate();
	}
}
