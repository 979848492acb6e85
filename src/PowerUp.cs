/*
 * Level pickup. LateUpdate turns trRay toward the main camera and spins it. Update hides the
 * pickup once it is 5 units behind the player. A trigger touch by the player grants it: the pickup
 * deactivates, the matching powersActive flag and GUI are set, missions count, a sound plays and
 * the type goes to the power controller.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour {
	
	public Transform trRay;
	public EPowerType pType;

	private float zRot;
	
	public void Init () {
	}
	
	void Awake ()
	{	
		zRot = 0;
	}
	
	void LateUpdate ()
	{	
		if(Camera.main == null || !trRay)
			return;
				
		Vector3 delta = Camera.main.transform.position - transform.position;
		
		// Resetting to identity and then rotating by the look angles in world space makes trRay
		// face the camera. The spin about its own Z is added afterwards at 30 degrees per second.
		trRay.rotation = Quaternion.identity;
		
		Vector3 dir = Quaternion.LookRotation(delta.normalized).eulerAngles;
		
		trRay.Rotate(dir, Space.World);
		
		trRay.Rotate(0, 0, zRot, Space.Self);
		
		zRot += 30 * Time.deltaTime;
	}

	void Update()
	{
		// Same behind-the-player test as BaseProjectile, but with a 5 unit offset.
		Vector3 delta = Game.Instance.playerController.transform.position - Game.Instance.playerController.transform.forward*5 - transform.position;
		delta.y = 0;
		
		float angle = Vector3.Angle(Game.Instance.playerController.transform.forward, delta);
		
		if(Mathf.Abs(angle) < 90){
			gameObject.SetActive(false);
		}
	}

	void OnTriggerEnter(Collider c) {
		// Forwarding to Stay lets the first frame of contact grant the pickup.
		OnTriggerStay(c);
	}

	void OnTriggerStay(Collider c) {
		
		// No grab while the player is burning, dead, failing at the front or in a lava pool.
		if(c.gameObject.tag == "Player" && Game.Instance.playerController.currentStateEnum != EPlayerState.PS_BURN_DEATH && Game.Instance.playerController.currentStateEnum != EPlayerState.PS_DEAD && Game.Instance.playerController.currentStateEnum != EPlayerState.PS_FAILFRONT && Game.Instance.playerController.currentStateEnum != EPlayerState.PS_LAVAPOOL)
		{
			// Deactivating first means later contact frames send no trigger calls, so the power is
			// granted once.
			OnGrab();
			
			if(pType != EPowerType.P_MYSTERYCUBE)
				MissionControl.UpdateMission(MissionControl.MISSION_TYPE.GRAB_POWER, 1);
			
			switch(this.pType)
			{
				//MAG
			case EPowerType.P_MAGNET:
				GlobalData.powersActive[GlobalData.POWER_MAG] = 1;
				GlobalData.ui.uiGame.AddPowerGUI(UIPower.TYPE.PW_MAGNET, UIPower.STATUS.ACTIVE);
				MissionControl.UpdateMission(MissionControl.MISSION_TYPE.GRAB_MAGNET, 1);
				break;
				//ARROW
			case EPowerType.P_HIGHARROW:
				GlobalData.powerShootNormal = true;
				GlobalData.powersActive[GlobalData.POWER_SHOOT] = 1;
				GlobalData.ui.uiGame.AddPowerGUI(UIPower.TYPE.PW_SHOOT, UIPower.STATUS.ACTIVE);
				MissionControl.UpdateMission(MissionControl.MISSION_TYPE.GRAB_SHOOT, 1);
				break;
				//X2 COINS
			case EPowerType.P_X2COINS:
				GlobalData.powersActive[GlobalData.POWER_2XCOIN] = 1;
				GlobalData.ui.uiGame.AddPowerGUI(UIPower.TYPE.PW_2X_COINS, UIPower.STATUS.ACTIVE);
				MissionControl.UpdateMission(MissionControl.MISSION_TYPE.GRAB_2XCOINS, 1);
				break;
				//X2 SCORE
			case EPowerType.P_X2SCORE:
				GlobalData.powersActive[GlobalData.POWER_2XSCORE] = 1;
				GlobalData.ui.uiGame.AddPowerGUI(UIPower.TYPE.PW_2X_SCORE, UIPower.STATUS.ACTIVE);
				MissionControl.UpdateMission(MissionControl.MISSION_TYPE.GRAB_2XSCORE, 1);
				break;
			case EPowerType.P_BOOTS:
				GlobalData.powersActive[GlobalData.POWER_JUMP] = 1;
				GlobalData.ui.uiGame.AddPowerGUI(UIPower.TYPE.PW_JUMP, UIPower.STATUS.ACTIVE);
				MissionControl.UpdateMission(MissionControl.MISSION_TYPE.GRAB_BOOTS, 1);
				break;
			// The mystery cube adds a golden ball and skips the GRAB_POWER mission, but it is
			// still passed to ActivatePower below.
			case EPowerType.P_MYSTERYCUBE:
				GlobalData.goldenBalls++;
				MissionControl.UpdateMission(MissionControl.MISSION_TYPE.GRAB_MYSTERY_CUBE, 1);
				break;
							
				//HEAD START
			case EPowerType.P_HEADSTART:
				// Head start and potion set no flags here; only ActivatePower below acts on them.
				break;
				
				//POTION
			case EPowerType.P_POTION:
				break;

			default:
				Debug.Log("Picked up :" + pType);
				break;
			}

			AudioManager.instance.PlaySoundPlayer("recoger_powerup", 1f);
			
			Game.Instance.playerController.powerController.ActivatePower(pType);
		}
		

	}

	void OnGrab() {
		gameObject.SetActive(false);
	}
}
