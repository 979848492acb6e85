/*
 * Hit effect that can follow a target at an offset and deactivates itself once none of its child
 * particle systems is alive. Awake gathers those systems.
 */
using UnityEngine;

public class ParticlesHit : MonoBehaviour {
	[HideInInspector] public Transform follow;
	[HideInInspector] public Vector3 offset;

	[HideInInspector] public ParticleSystem[] pss;

	private void Awake() {
		pss = gameObject.GetComponentsInChildren<ParticleSystem>();
	}

	void Update () {
		if(follow) {
			transform.position = follow.position + offset;
		}

		if(pss == null) {
			gameObject.SetActive(false);
		}

		bool anyAlive = false;
		for(int i=0; i<pss.Length; i++) {
			if(pss[i].IsAlive()) {
				anyAlive = true; break;
			}
		}

		if(!anyAlive) {
			gameObject.SetActive(false);
		}
	}
}
