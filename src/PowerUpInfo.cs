/*
 * Holds only an isRandom flag; its Init and Begin overrides do nothing.
 */
using UnityEngine;

public class PowerUpInfo : BaseObstacle {

	public bool isRandom;
	
	override public void Init(){
	}
	
	override public void Begin(){
	}
}
