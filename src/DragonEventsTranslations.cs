/*
 * Animation event receiver that turns events into body animation triggers, visibility of the
 * dragon's children, fireball spreads and dust bursts. Each trigger change clears all pending
 * triggers first. A trigger is skipped when the body is already in the target state, so the same
 * event firing twice does not restart it.
 */
using UnityEngine;

public class DragonEventsTranslations : MonoBehaviour {

	public Dragon dragon;
	public void OnEventChangeLocalAnimationToFly(){
		
		dragon.ResetAllTriggers();
		
		if(dragon.animator.GetCurrentAnimatorStateInfo(0).IsName("fly")){
			return;
		}
		dragon.animator.SetTrigger("tFly");
	}
	
	public void OnEventChangeLocalAnimationToIdle(){
		
		dragon.ResetAllTriggers();
		if(dragon.animator.GetCurrentAnimatorStateInfo(0).IsName("idle")){
			return;
		}
		dragon.animator.SetTrigger("tIdle");
	}
	
	public void OnEventChangeLocalAnimationToNormalAttack(){
		dragon.ResetAllTriggers();
		
		dragon.animator.speed=1.0f;
		
		if(dragon.animator.GetCurrentAnimatorStateInfo(0).IsName("fireball")){
			// Already in fireball, so it restarts from the beginning instead of relying on a
			// trigger to re-enter the same state.
			dragon.animator.Play("fireball",0,0.0f);
		}
		else{
			dragon.animator.SetTrigger("tAttack");
		}
	}
	
	public void OnAnimationFinished(){
		// Forwards to whichever state is current. currentState stays null after Init until the
		// intro begins.
		dragon.currentState.OnEventAnimationFinished();
	}
	
	public void SetActiveDragon(){
		NGUITools.SetActiveChildren(dragon.goDragon,true);
	}
	
	public void SetInActiveDragon(){
		NGUITools.SetActiveChildren(dragon.goDragon,false);
	}
	
	public void SpecialAttackProjectiles(string settings){
		
		DragonShootParameters dsp = new DragonShootParameters();
		
		// The settings text is the count and the angle joined by a dash, so "5-90" gives 5 balls
		// over 90 degrees.
		string[] s = settings.Split('-');
		
		dsp.n = int.Parse(s[0]);
		dsp.angle = int.Parse(s[1]);
		dsp.horizontal = true;
		
		dragon.SpawnFireBall(dsp);
	}
	
	public void SpecialAttackProjectilesVertical(string settings){
		
		DragonShootParameters dsp = new DragonShootParameters();
		
		string[] s = settings.Split('-');
		
		dsp.n = int.Parse(s[0]);
		dsp.angle = int.Parse(s[1]);
		dsp.horizontal = false;
		
		dragon.SpawnFireBall(dsp);
	}
	
	public void ShowDust()
	{
		
		for(int i=0;i<dragon.fxDust.transform.childCount;i++){
			
			ParticleSystem ps = dragon.fxDust.transform.GetChild(i).GetComponent<ParticleSystem>();
			ps.particleSystem.Clear();
			ps.particleSystem.Play();
		}
	}
}
