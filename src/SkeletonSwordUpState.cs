/*
 * Raises the sword and turns the skeleton to face opposite the fixed forward of its SubBlocInfo,
 * flattened to the ground. Each frame it estimates how soon the player will draw level and attacks
 * once that is 0.5 s or less; a dead player sends it to idle and contact with a sliding player
 * kills it.
 */
using UnityEngine;

public class SkeletonSwordUpState : BaseSkeletonState {
	
	Quaternion rFinal;
	int state;
	SubBlocInfo info;
	
	public SkeletonSwordUpState(Skeleton s) : base(s)
	{
	}
	
	public override void  OnEnterState()
	{
		skeleton.goDeath.SetActive(false);
		skeleton.goFall.SetActive(false);
		skeleton.goNormal.SetActive(true);
		
		skeleton.animator.avatar = skeleton.normalAvatar;
		skeleton.animator.SetTrigger("tSwordUp");

		skeleton.thecollider.enabled = true;
		skeleton.thecollider.isTrigger = false;

		skeleton.hitTrigger.enabled = false;
		
		info = skeleton.SubBlocTransform.gameObject.GetComponent<SubBlocInfo>();
		
		Vector3 dir = -info.GetFixedForward();
		dir.y = 0;
		rFinal = Quaternion.LookRotation(dir.normalized);
		
		state = 0;

		// AUDIO
		if(skeleton.audio != null)
		{
			skeleton.audio.Stop();
			skeleton.audio.clip = AudioManager.instance.dClips["PRADERA_Esqueleto ataque fix"];
			skeleton.audio.loop = false;
			skeleton.audio.Play();
		}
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
		
		// The fraction is 40 times deltaTime, clamped by Slerp, so most of the turn happens within
		// a few frames.
		skeleton.transform.rotation = Quaternion.Slerp(skeleton.transform.rotation, rFinal, Time.deltaTime*40);

		float ang = Quaternion.Angle(skeleton.transform.rotation, rFinal);
		if(ang<1F)
		{
			state = 1;
		}
		
		//comprobar para el salto del player
		Vector2 p1 = new Vector2(skeleton.transform.position.x, skeleton.transform.position.z);
		Vector2 p2 = p1 - new Vector2(Game.Instance.playerController.transform.forward.x, Game.Instance.playerController.transform.forward.z);
		
		Vector2 p3 = new Vector2(Game.Instance.playerController.transform.position.x, Game.Instance.playerController.transform.position.z);
		Vector2 p4 = p3 + new Vector2(Game.Instance.playerController.transform.right.x, Game.Instance.playerController.transform.right.z);
		
		// One line runs through the skeleton along the player's forward, the other through the
		// player along its right; their meeting point lies level with the player, so the distance
		// is the gap along the player's heading.
		Vector2 xint = MathExtra.LineIntersectionPoint(p1, p2, p3, p4);
		
		float distance = Vector2.Distance(p1, xint);
		
		// Example: a 3 unit gap at speed 8 gives 0.375 s, which attacks.
		float timeInHit = distance/Game.Instance.playerController.speed;
		
		if(timeInHit<=0.5F)
		{
			skeleton.ChangeState(ESkeletonStates.SKE_ATTACK);
		}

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
