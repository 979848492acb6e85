/*
 * Animation event receiver: it spawns one straight fireball unless the body animator is
 * mid-transition, and it resumes the saved animation when the damage clip ends.
 */
using UnityEngine;

public class DragonEvents : MonoBehaviour {

	public Dragon dragon;
	void OnShouldSpawnFireBallEvent(){
		DragonShootParameters dsp = new DragonShootParameters();
		
		dsp.n = 1;
		dsp.angle = 0;	
		
		if(!dragon.animator.IsInTransition(0)){
			dragon.SpawnFireBall(dsp);
		}
		
	}
	
	
	void OnDamagedFinished(){
		dragon.RestoreAnimation();
	}
}
