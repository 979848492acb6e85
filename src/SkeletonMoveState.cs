/*
 * Walks the skeleton to the chosen destiny in two phases: phase 0 only turns toward the target,
 * phase 1 keeps turning while stepping along the flat direction at a random 1.5 to 2.5 units per
 * second. Arrival snaps it onto the target and returns to idle; a dead player also sends it back
 * to idle, and contact with a sliding player kills it.
 */
using UnityEngine;

public class SkeletonMoveState : BaseSkeletonState {
	Vector3 target;
	Vector3 dirMove;
	
	float 		rotateSpeed = 20F;
	Quaternion 	rFinal;
	
	int state;
	
	float moveSpeed;
	
	public SkeletonMoveState(Skeleton s) : base(s)
	{
	}
	
	public override void  OnEnterState()
	{
		skeleton.goDeath.SetActive(false);
		skeleton.goFall.SetActive(false);
		skeleton.goNormal.SetActive(true);
		
		skeleton.thecollider.enabled = true;
		skeleton.thecollider.isTrigger = false;
		
		target = skeleton.Destinies[skeleton.NextDestiny];
			
		skeleton.hitTrigger.enabled = false;
		
		Vector3 dir = target - skeleton.transform.position;
		// y is zeroed, so the facing stays upright and each step stays horizontal.
		dir.y = 0;
		
		dirMove = dir.normalized;

		rFinal = Quaternion.LookRotation(dirMove);
			
		state = 0;
		moveSpeed = 2F + Random.Range(-0.5F, 0.5F);

		skeleton.animator.avatar = skeleton.normalAvatar;
		skeleton.animator.SetTrigger("tRun");
	}
	
	public override void	OnExitState()
	{
	}
	
	public override void	OnUpdate()
	{

		if(Game.Instance.playerController.currentStateEnum == EPlayerState.PS_DEAD)
		{
			skeleton.ChangeState(ESkeletonStates.SKE_IDLE);
			return;
		}
		
		if(state == 0)
		{
			// With rotateSpeed 20 the slerp fraction is 20 times deltaTime, about a third per
			// frame at 60 fps, and Slerp clamps it to 1 on long frames.
			skeleton.transform.rotation = Quaternion.Slerp(skeleton.transform.rotation, rFinal, Time.deltaTime*(rotateSpeed));
			
			float ang = Quaternion.Angle(skeleton.transform.rotation, rFinal);
			if(ang < 10F)
			{
				state = 1;
			}
			
		}
		else if(state == 1)
		{
			
			//Rotar
			skeleton.transform.rotation = Quaternion.Slerp(skeleton.transform.rotation, rFinal, Time.deltaTime*(rotateSpeed));
			
			Vector3 move = dirMove.normalized * Time.deltaTime * moveSpeed;
			
			//Moure
			float dFrame = move.magnitude;
			float distancia = Vector2.Distance(new Vector2(skeleton.transform.position.x, skeleton.transform.position.z), new Vector2(target.x, target.z));
			// If the remaining ground distance is no more than this frame's step, it snaps to the
			// target instead of overshooting.
			if( distancia <= dFrame)
			{
				skeleton.transform.position = target;
				skeleton.ChangeState(ESkeletonStates.SKE_IDLE);
			}
			else
			{
				skeleton.transform.position += move;
			}
		}
		
		skeleton.CheckForPlayer();
	}


	public override void OnTrigger(Collider hit)
	{
		if(hit.collider.tag == "Player")
		{
			//comprobar para el salto del player
			if(Game.Instance.playerController.currentStateEnum == EPlayerState.PS_SLIDE)
			{
				skeleton.ChangeState(ESkeletonStates.SKE_DEAD);
			}
		}
	}
}
