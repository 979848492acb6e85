/*
 * Death sequence: it plays the death animation, the explosion and the sounds. After 2.6 s it hides
 * the model while the body rises toward local height 6. After 3.5 s it ends boss mode and
 * deactivates the dragon.
 */
using UnityEngine;

public class DragonDeadState :BaseDragonState {
	
	float reactionTime;
	float disableTime;
		
	public DragonDeadState(Dragon d) : base(d) {}
		
	public override void OnEnterState()
	{
		base.OnEnterState ();
		
		dragon.ResetAllTriggers();		
		dragon.animatorFly.enabled=false;
		
		if(!dragon.animator.GetCurrentAnimatorStateInfo(0).IsName("dead")){
			dragon.animator.SetTrigger("tDead");
		}
		
		dragon.fxExplosion.SetActive(true);
		
		reactionTime = 3.5f;
		disableTime = 2.6f;
		
		AudioManager.instance.PlayVoiceDragonDead();
		AudioManager.instance.PlayOnceDelayed(dragon.audioSource,"dragon_morir",0.2f,1.0f);
	}
	
	public override void OnExitState()
	{
		base.OnExitState ();
		
		dragon.fxExplosion.SetActive(false);
		
		dragon.animator.speed=1.0f;
	}
	
	public override void OnUpdate()
	{
		// Still runs the shared steering, so the dying dragon keeps pace with the player.
		base.OnUpdate ();
		
		reactionTime-=Time.deltaTime;
		disableTime-=Time.deltaTime;
		
		if(disableTime<=0){
			dragon.model.SetActive(false);
		}
		
		// Each frame the position closes a deltaTime×3 share of the remaining gap to (0,6,0), so
		// it eases in without passing it.
		dragon.goDragon.transform.localPosition =Vector3.Lerp(dragon.goDragon.transform.localPosition,new Vector3(0.0f,6.0f,0.0f),Time.deltaTime*3.0f);
		
		if(reactionTime<=0){
			Biomes.endBossMode();
			dragon.gameObject.SetActive(false);
		}
	}
	public override void OnCollision(Collision hit)
	{
		base.OnCollision (hit);
	}
	public override void OnTrigger(Collider hit)
	{
		base.OnTrigger (hit);
	}
}
