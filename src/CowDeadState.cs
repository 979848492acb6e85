using UnityEngine;

public class CowDeadState :BaseCowState {
	
	public CowDeadState(CowMuu c) : base(c) {}
		
	public override void OnEnterState()
	{	
		cow.animator.SetTrigger("tDeath");
		// Disable collider (to not attack you while you kill it!
		cow.theCollider.enabled=false;

		if(cow.audio!=null){
			cow.audio.Stop();
			cow.audio.loop=false;
			cow.audio.Play();
		}
	}		
}
