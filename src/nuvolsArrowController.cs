/*
 * Keeps this object 170 units ahead of the player's power arrow along the player's forward, at the
 * shared height newY. Position does once what Update does every frame.
 */
using UnityEngine;

public class nuvolsArrowController : MonoBehaviour {
	/// <summary>
	/// Static, so every instance uses the same height.
	/// </summary>
	static public float newY;
	
	public void Position(){
		
		if (Game.Instance.playerController.powerArrow == null)
			return;

		Vector3 playerPos = Game.Instance.playerController.powerArrow.transform.position + Game.Instance.playerController.transform.forward * 170.0f;
		playerPos.y = newY;
		transform.position = playerPos;
		
	}

	void Update(){
		if (Game.Instance.playerController.powerArrow == null)
					return;
		Vector3 playerPos = Game.Instance.playerController.powerArrow.transform.position + Game.Instance.playerController.transform.forward * 170.0f;
		playerPos.y = newY;
		transform.position = playerPos;
	}
	
}
