/*
 * Camera behaviours for CameraStateController. BaseCameraState supplies empty enter, exit, update
 * and late-update hooks, and two subclasses override them. CameraInGameState keeps the camera
 * behind and above the player, easing its height and pulling its horizontal position toward a
 * point on the player's forward line. CameraPowerBowState does the same around the player's power
 * arrow while that arrow exists. Both read the player through Game.Instance and write the
 * controller's transform directly in LateUpdate, using the controller's offsets and damping
 * values.
 */
using UnityEngine;

public class BaseCameraState
{
	/// <summary>
	/// Controller whose transform the state moves and whose offsets and damping it reads.
	/// </summary>
	protected CameraStateController cameraStateController;
	
	public BaseCameraState( CameraStateController camController)
	{
		cameraStateController = camController;
	}
	
	public virtual void OnEnter()
	{
	}
	
	public virtual void OnExit()
	{
	}
	
	public virtual void OnUpdate()
	{
	}
	
	public virtual void OnLateUpdate()
	{
	}
}

public class CameraInGameState : BaseCameraState
{
	/// <summary>
	/// Position worked out each LateUpdate, starting from the current camera position.
	/// </summary>
	Vector3 wantedPosition;
	Quaternion wantedRotation;

	bool bUpdateY = false;

	public CameraInGameState(CameraStateController c) : base(c){}
	
	public override void OnEnter()
	{
        // Snaps the camera YOffset above the player and 2 units behind it along the player's
        // forward, with no easing.
        cameraStateController.transform.position = Game.Instance.playerController.transform.position + Vector3.up * cameraStateController.YOffset - Game.Instance.playerController.transform.forward * 2;
	}
	
	public override void OnExit()
	{
	}
	
	public override void OnUpdate()
	{
	}
	
	// Per frame update interval of the camera.
	public override void OnLateUpdate()
	{
		wantedPosition = cameraStateController.transform.position;

		Vector3 playerPosition = Game.Instance.playerController.transform.position;

		RaycastHit hit;
		// Height changes only when a downward ray from the camera hits something more than 1 unit
		// below it; otherwise the camera keeps its height this frame.
		if(Physics.Raycast(cameraStateController.transform.position, -Vector3.up, out hit, LayerMask.GetMask("POWERUP")) && hit.distance > 1) {
			// Si el personaje no esta en aire, Lerps de altura
			if(Game.Instance.playerController.character.isGrounded) {
				// Eases toward player height plus YOffset. Example: player y 0, camera y 3 and
				// YOffset 1 give a difference of -2. At 60 fps with YDamping 10 the factor is
				// about 0.17, so y moves to about 2.67.
				Vector3 heightDifference = Vector3.up * (playerPosition.y - cameraStateController.transform.position.y + (cameraStateController.YOffset));
				wantedPosition = Vector3.Lerp(cameraStateController.transform.position, wantedPosition + heightDifference, Time.deltaTime * cameraStateController.YDamping);
			}else if(wantedPosition.y - playerPosition.y < 2) {
				// Si el personaje esta en aire y la camara quedo a menos de 2 sobre el, mantiene la camara 2 por encima
				wantedPosition.y = playerPosition.y + 2;
			} else if(wantedPosition.y - playerPosition.y > 4) {
				// When airborne with the camera more than 4 above the player, it eases down the
				// same way; between 2 and 4 above, the height is left alone.
				Vector3 heightDifference = Vector3.up * (playerPosition.y - cameraStateController.transform.position.y + (cameraStateController.YOffset));
				wantedPosition = Vector3.Lerp(cameraStateController.transform.position, wantedPosition + heightDifference, Time.deltaTime * cameraStateController.YDamping);	
			}
		}
		
		// Variables for calculations
		Vector2 player = new Vector2(Game.Instance.playerController.transform.position.x, Game.Instance.playerController.transform.position.z);
		// A second point one unit along the player's facing, defining a line through the player.
		Vector2 playerFwd = player + new Vector2(Game.Instance.playerController.transform.forward.x, Game.Instance.playerController.transform.forward.z);
		
		Vector2 camera = new Vector2(cameraStateController.transform.position.x, cameraStateController.transform.position.z);
		// The camera's line runs along the player's right, so the two lines cross where the camera
		// projects onto the player's forward line.
		Vector2 cameraFwd = camera + new Vector2(Game.Instance.playerController.transform.right.x, Game.Instance.playerController.transform.right.z);
		
		// New Target Position
		Vector2 point = MathExtra.LineIntersectionPoint(player, playerFwd, camera, cameraFwd);
		
		// The target keeps the player's height; only its x and z come from the 2D point.
		Vector3 objectivePosition = new Vector3(point.x, playerPosition.y, point.y);
		
		// Determines if player is going forward or backwards, and reverse the target point
		float dot = Vector3.Dot(objectivePosition - playerPosition, Game.Instance.playerController.transform.forward);
		
		// If player is going backwards, and point is not too far, still follow him
		if(dot > 0 && (point - player).magnitude < 100) {
			// Mirrors the point through the player so the target ends up behind. Example: player
			// at the origin facing +z with the point at z 5 gives a target at z -5. Points 100 or
			// more away are not mirrored.
			Vector3 offsetDistance = playerPosition - objectivePosition;
			objectivePosition = playerPosition + offsetDistance;
		}
		
		// Lerps to xz direction to new target position
		Vector3 direction = objectivePosition - cameraStateController.transform.position;
		// Height was handled above, so only horizontal movement is eased here.
		direction.y = 0;
		
		wantedPosition = Vector3.Lerp(wantedPosition, wantedPosition + direction, Time.deltaTime * cameraStateController.XDamping);
		
		// Adjust to Z Offset, fixed that its always behind the player
		Vector3 targetWanted = (playerPosition - objectivePosition);
		targetWanted.y = 0;
		// Shifts by the horizontal vector from target to player, then back ZOffset along it.
		// Example: a target 5 behind with ZOffset 2 moves the camera 3 toward the player. A zero
		// vector normalizes to zero and adds no offset.
		wantedPosition = wantedPosition + targetWanted - targetWanted.normalized * cameraStateController.ZOffset;
		
		wantedRotation = Quaternion.LookRotation(Game.Instance.playerController.transform.forward, Vector3.up);
		// rotationOffset is applied in the camera's local frame, after it faces along the player's
		// forward.
		wantedRotation *= Quaternion.Euler(cameraStateController.rotationOffset);
		
		cameraStateController.transform.position = wantedPosition;
		// Lerps to player if he died
		if(Game.Instance.playerController.currentStateEnum == EPlayerState.PS_BURN_DEATH) {
			// On burn death the camera turns to look at the player, eased by twice the frame time.
			cameraStateController.transform.rotation = Quaternion.Lerp(cameraStateController.transform.rotation, Quaternion.LookRotation(Game.Instance.playerController.transform.position - wantedPosition, Vector3.up), Time.deltaTime * 2.0f);
		} else if(Game.Instance.playerController.currentStateEnum == EPlayerState.PS_LAVAPOOL || Game.Instance.playerController.currentStateEnum == EPlayerState.PS_DEAD ||  Game.Instance.playerController.currentStateEnum == EPlayerState.PS_WATERPOOL) {
			// In lava, water or plain death, the camera looks at a point 4 units above the player
			// instead.
			cameraStateController.transform.rotation = Quaternion.Lerp(cameraStateController.transform.rotation, Quaternion.LookRotation(Game.Instance.playerController.transform.position + Vector3.up * 4 - wantedPosition, Vector3.up), Time.deltaTime * 2.0f);
		} else {
			cameraStateController.transform.rotation = wantedRotation;
		}
	}
}

public class CameraPowerBowState : BaseCameraState
{
	Vector3 wantedPosition;
	Quaternion wantedRotation;
	public CameraPowerBowState(CameraStateController c) : base(c){}
	
	public override void OnEnter()
	{
	}
	
	public override void OnExit()
	{
	}
	
	public override void OnUpdate()
	{
	}
	
	public override void OnLateUpdate()
	{
		// Unity object truth test: nothing happens until the arrow exists or after it is
		// destroyed, and the camera stays where it was.
		if(!Game.Instance.playerController.powerArrow)
			return;
		wantedPosition = cameraStateController.transform.position;
		
		Vector3 arrowPosition = Game.Instance.playerController.powerArrow.transform.position;
		// Requires the player's current state to be a PlayerPowerBowState; its landingPos is the
		// flight's target.
		Vector3 directionToObjective = (Game.Instance.playerController.CurrentState as PlayerPowerBowState).landingPos - arrowPosition;
		directionToObjective.y = 0;
		float distanceToObjective = directionToObjective.magnitude;
		// While the arrow is more than 5 units from its landing point horizontally, the camera
		// height snaps to 1 above the arrow; nearer than that, it keeps its height.
		if(distanceToObjective > 5) {
			Vector3 heightDifference = Vector3.up * (arrowPosition.y - cameraStateController.transform.position.y + 1.0f);
			wantedPosition = wantedPosition + heightDifference;
		}
		
		// Variables for calculations
		Vector2 player = new Vector2(arrowPosition.x, arrowPosition.z);
		Vector2 playerFwd = player + new Vector2(Game.Instance.playerController.transform.forward.x, Game.Instance.playerController.transform.forward.z);
		
		Vector2 camera = new Vector2(cameraStateController.transform.position.x, cameraStateController.transform.position.z);
		Vector2 cameraFwd = camera + new Vector2(Game.Instance.playerController.transform.right.x, Game.Instance.playerController.transform.right.z);
		
		// New Target Position
		Vector2 point = MathExtra.LineIntersectionPoint(player, playerFwd, camera, cameraFwd);
		Vector3 objectivePosition = new Vector3(point.x, arrowPosition.y, point.y);
		
		// Lerps to xz direction to new target position
		Vector3 direction = objectivePosition - cameraStateController.transform.position;
		direction.y = 0;

		wantedPosition = Vector3.Lerp(wantedPosition, wantedPosition + direction, Time.deltaTime * cameraStateController.XDamping);
		
		// Adjust to Z Offset, fixed that its always behind the player
		if(distanceToObjective > 10){
			Vector3 targetWanted = (arrowPosition - objectivePosition);
			targetWanted.y = 0;
			wantedPosition = wantedPosition + targetWanted - targetWanted.normalized * cameraStateController.ZOffset;
		}

		// Faces along the player's forward rather than toward the arrow, and ignores
		// rotationOffset.
		wantedRotation = Quaternion.LookRotation(Game.Instance.playerController.transform.forward, Vector3.up);
		
		cameraStateController.transform.position = wantedPosition;
		cameraStateController.transform.rotation = wantedRotation;
	}
}
