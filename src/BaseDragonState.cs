/*
 * Base for dragon states, with a default steering step and a shared decision routine. OnUpdate
 * keeps the dragon at zOffsetFromPlayer along the player's heading by setting dragon.velForward,
 * which Dragon.OnUpdate adds to its position each frame. CalculateNextMove picks the next state:
 * idle once the player is dead, otherwise a flight special, an attack or a move to another of
 * three lanes.
 */
using UnityEngine;

public class BaseDragonState {

	protected Dragon dragon;
	
	public BaseDragonState(Dragon d){dragon=d;}
	
	public virtual void OnEnterState(){}
	public virtual void OnExitState(){}
	public virtual void OnUpdate(){
		
		Vector2 posDragon = new Vector2(dragon.transform.position.x,dragon.transform.position.z);
		
		// p0 is one unit behind the dragon along the player's forward direction, so this line runs
		// through the dragon parallel to the player's heading. The second line runs through the
		// player along its right vector, so the two lines meet level with the player.
		Vector2 p0 = posDragon-new Vector2(Game.Instance.playerController.transform.forward.x,Game.Instance.playerController.transform.forward.z);

		Vector2 posPlayer = new Vector2(Game.Instance.playerController.transform.position.x,Game.Instance.playerController.transform.position.z);
		
		Vector2 p1 = posPlayer+new Vector2(Game.Instance.playerController.transform.right.x,Game.Instance.playerController.transform.right.z);
		
		Vector2 midPoint = MathExtra.LineIntersectionPoint(posDragon,p0,posPlayer,p1);
		
		Vector3 posMidPoint = new Vector3(midPoint.x,0.0f,midPoint.y);

		//Move things
		Vector3 dir = (posMidPoint-dragon.transform.position);
		
		dir.y=0;
		
		// The velocity is the distance error per frame, with no deltaTime scaling. For example, at
		// 12 units away with a zOffsetFromPlayer of 10, the dragon moves 2 units toward that point
		// this frame. Closer than the offset, the factor turns negative and pushes it back.
		dragon.velForward = dir.normalized*(dir.magnitude-dragon.zOffsetFromPlayer);
	}
	public virtual void OnCollision(Collision hit){}
	public virtual void OnTrigger(Collider hit){}
	public virtual void OnEventAnimationFinished(){}
	
	protected void CalculateNextMove(){
		
		if(Game.Instance.playerController.currentStateEnum == EPlayerState.PS_DEAD){
			dragon.ChangeState(EDragonStates.D_IDLE);
			return;
		}
		
		// Flight specials need health at half or below. Each attack raises nStatesNoSpecial and a
		// flight sets it to -1, so against Random.Range(0,8) the chance grows by 1/8 per attack;
		// after 3 attacks it is 3/8.
		if(UnityEngine.Random.Range(0,8)<dragon.nStatesNoSpecial && dragon.hp<=dragon.totalhp/2){
			int i = Random.Range(0,3);
			if(i==0){
				dragon.ChangeState(EDragonStates.D_FLY1);
			}
			else if(i==1){
				dragon.ChangeState(EDragonStates.D_FLY2);
			}
			else{
				dragon.ChangeState(EDragonStates.D_FLY3);
			}
			return;
		}
		
		// Attacks only follow a lateral move. Difficulty 1..10 against Random.Range(0,5) gives a
		// difficulty/5 chance, which is certain from 5 upward.
		if(UnityEngine.Random.Range(0,5)<dragon.difficulty &&
		   (dragon.currentStateEnum==EDragonStates.D_MOVE_LEFT || dragon.currentStateEnum==EDragonStates.D_MOVE_RIGHT)){
			dragon.ChangeState(EDragonStates.D_ATTACK);
			return;
		}
		
		Vector2 anchorPoint = new Vector2(dragon.transform.position.x,dragon.transform.position.z)+new Vector2(dragon.transform.right.x,dragon.transform.right.z);
		
		Vector2 p0 = new Vector2(Game.Instance.playerController.transform.position.x,Game.Instance.playerController.transform.position.z);
		
		Vector2 p1 = p0+new Vector2(Game.Instance.playerController.transform.forward.x,Game.Instance.playerController.transform.forward.z);
		
		// The same intersection trick gives the point on the player's forward track level with the
		// dragon along the dragon's right axis.
		Vector2 midPoint = MathExtra.LineIntersectionPoint(new Vector2(dragon.transform.position.x,dragon.transform.position.z),anchorPoint,p0,p1);
		
		Vector3 posMidPoint = new Vector3(midPoint.x,0.0f,midPoint.y);
		
		Vector3 d = (posMidPoint-dragon.transform.position).normalized;
		// A positive dot means the player's track lies to the dragon's right. A move is refused
		// when the dragon is already in the outer lane on that side (-1 left, 1 right). Within
		// ±0.01, a centered dragon picks a random side and an edge dragon heads back inward.
		float angle = Vector3.Dot(dragon.transform.right,d);
		
		//goRight
		if(angle > 0.01f && (dragon.currentLine==0 || dragon.currentLine==-1))
		{
			dragon.ChangeState(EDragonStates.D_MOVE_RIGHT);
		}
		else if(angle < -0.01f && (dragon.currentLine==0 || dragon.currentLine==1)){
			dragon.ChangeState(EDragonStates.D_MOVE_LEFT);
		}
		else if(dragon.currentLine==0){
			if(Random.Range(0,2)==0){
				dragon.ChangeState(EDragonStates.D_MOVE_LEFT);
			}
			else{
				dragon.ChangeState(EDragonStates.D_MOVE_RIGHT);
			}
		}
		else if(dragon.currentLine==1){
			dragon.ChangeState(EDragonStates.D_MOVE_LEFT);
		}
		else{
			dragon.ChangeState(EDragonStates.D_MOVE_RIGHT);
		}
	}
}
