/*
 * Staggers animations: each time the object is enabled, its Animator is frozen and then resumed
 * after a random delay of 0 to 2 seconds.
 */
using UnityEngine;

public class AnimatorDelay : MonoBehaviour {

	Animator animator;
	void Awake () {
		animator = this.gameObject.GetComponent<Animator> ();
	}
	
	void OnEnable(){
		if (animator == null) {
			return;
		}
		
		animator.speed=0;
		Invoke ("Enable", Random.Range(0.0f,2.0f));
	}
	
	void Enable(){
		if (animator == null) {
			return;
		}
		
		animator.speed=1;
		
	}
	
}
