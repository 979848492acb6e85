/*
 * Forwards trigger enter and stay alike to the skeleton's current state's OnTrigger.
 */
using UnityEngine;

public class SkeletonTriggerDetection  : MonoBehaviour {

	public Skeleton s;

	void OnTriggerStay(Collider collision)
	{
		s.CurrentState.OnTrigger(collision);
	}
	
	void OnTriggerEnter(Collider collision){
		OnTriggerStay(collision);
	}
}
