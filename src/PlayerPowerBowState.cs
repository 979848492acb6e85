/*
 * Bow power ride: the player rides a flying arrow along a ballistic arc, can shift one lane left
 * or right by swipe, and collects coins laid out along the predicted arc. OnEnterState derives the
 * vertical deceleration from the power duration, predicts the landing point, starts a biome
 * particle effect and spawns coins. OnUpdate moves the arrow each frame; once the power time is
 * used up and the arrow is descending, Land moves the player to the landing point, regenerates the
 * world and spawns a skeleton. When the arrow drops below height 1 the skeleton is killed and, 0.6
 * s later, the player returns to running.
 */
using UnityEngine;

public class PlayerPowerBowState : BasePlayerState {

	/// <summary>
	/// Initial upward speed of the arrow; v0xz is the horizontal speed, derived from the player's
	/// speed on entry.
	/// </summary>
	float v0y = 35.0f;
	float v0xz;
	private const float yMAx = 60.0f;

	Vector3 velTotal;
	
	float aY = 0.0f; // accel in y

	/// <summary>
	/// Horizontal distance the arrow moved in the last update, recomputed each frame.
	/// </summary>
	public float deltaMove;

	bool bPositionedPlayerToLandPos;
	public Vector3 landingPos;

	float powerDuration;

	/// <summary>
	/// end starts the 0.6-second wait after the skeleton is killed; trueend stops all further
	/// updates once control has gone back to running.
	/// </summary>
	bool end = false;
	bool trueend = false;
	float spingRotation;

	/// <summary>
	/// Set by Land; after it, lane-change swipes are ignored.
	/// </summary>
	bool landing = false;
	float timeToEndTruly;

	Vector3 velLateral;
	/// <summary>
	/// 0 when not changing lane, -1 left, 1 right; accumul adds up the lateral distance of the
	/// current lane change.
	/// </summary>
	int changeDir = 0;
	Vector3 accumul;

	Animal skeleton;

	Vector3 initialPos;

	GameObject nuvols;

	float currentCoinOffset;
	GameObject[] coinsGenerated;

	public PlayerPowerBowState(PlayerStateController p) : base(p) {

	}
	
	public override void OnEnterState() {
		playerController.ResetAllTriggers();
		playerController.animator.SetTrigger( "tPowerShootBow" );
		
		playerController.timesToDie = 0;
		playerController.fTimeRecu = -1;
		playerController.changeDir = 0;

		// Calculate v0xz
		float multiplier = 0.1f;
		float offset = - multiplier * 15.0f;

		// The lerp factor is 0.1*speed - 1.5, so speed 15 gives 50 and speed 25 gives 100;
		// Mathf.Lerp clamps speeds outside that range to those ends.
		v0xz =  Mathf.Lerp(50.0f, 100.0f, multiplier * playerController.speed + offset);
		changeDir = 0;

		landing = false;
		end = false;
		trueend = false;

		playerController.velForward = Vector3.zero;
		playerController.velUp = Vector3.zero;

		if (GlobalData.powerShootNormal) {
			powerDuration = GlobalData.GetPowerDuration(GlobalData.POWER_SHOOT);
		} else {
			powerDuration = 15.0f;
		}

		// aY makes the vertical speed reach zero after half of powerDuration plus 2 s: with 15 s,
		// aY = -35/8.5 ≈ -4.12 and timeToMDistance, the time of the apex, is 8.5 s.
		float timeToAugment = 2.0f;
		aY = -v0y/((powerDuration+timeToAugment) * 0.5f);
		float timeToMDistance = -v0y/aY;

		initialPos = playerController.transform.position + Vector3.up*0.7f;

		// Apex height: with those numbers, initialPos.y + 35*8.5 - 0.5*4.12*72.25 ≈ initialPos.y +
		// 148.75; the effect's height is set 20 below it.
		float myDistThrown = initialPos.y + v0y*timeToMDistance + 0.5f*aY *timeToMDistance*timeToMDistance;
		nuvolsArrowController.newY = myDistThrown - 20;

		// Determine the direction to follow
		Vector2 dir = new Vector2( playerController.transform.forward.x , playerController.transform.forward.z ).normalized;

		// Initial velocity for velTotal
		velTotal.y = v0y;
		velTotal.x = dir.x * v0xz;
		velTotal.z = dir.y * v0xz;

		// Calculate positionX and Z where player will land
		float t1 = (-v0y+Mathf.Sqrt(v0y*v0y-2*aY*initialPos.y))/aY;
		float t2 = (-v0y-Mathf.Sqrt(v0y*v0y-2*aY*initialPos.y))/aY;
		float t;
		if (t1 > 0) t = t1;
		else t = t2;

		// First estimate of the landing point; Land later recomputes x and z from the arrow's
		// actual position.
		landingPos.x = initialPos.x + velTotal.x*t;
		landingPos.y = 0;
		landingPos.z = initialPos.z + velTotal.z*t;

		bPositionedPlayerToLandPos = false;

		spingRotation = 0.0f;

		Game.Instance.worldGenerator.thereIsWorld = false;

		Biomes.biomeType biome = Biomes.getBiomeActual (Game.Instance.worldGenerator.rootBloc.blocName);
		// Other biomes leave nuvols unchanged, and the check below skips it while it is null.
		switch (biome) {
		case Biomes.biomeType.PRADERA:
		case Biomes.biomeType.SETAS:
			nuvols = Game.Instance.factory.GetObject ("PS_Clouds");
		break;
		case Biomes.biomeType.NIEVE:
			nuvols = Game.Instance.factory.GetObject ("PS_Snow");
		break;
		case Biomes.biomeType.LAVA:
			nuvols = Game.Instance.factory.GetObject ("PS_Lava");
		break;
		case Biomes.biomeType.FINAL:
			nuvols = Game.Instance.factory.GetObject ("PS_Asteroids");
		break;
		}


		if (nuvols) {
			nuvols.GetComponent<nuvolsArrowController>().Position();
			// Stop and Clear before Play restart the pooled effect from empty.
			nuvols.particleSystem.Stop();
			nuvols.particleSystem.Clear();
			nuvols.particleSystem.Play();
			nuvols.SetActive(true);
		}
		GenerateCoins();
	}
	
	public override void OnExitState() {
		// This way, we dont only hide but totally erase it
		if (!playerController.powerArrow)
			return;

		playerController.powerArrow.SetActive (false);
		playerController.powerArrow = null;
	}
	
	public override void OnUpdate() {

		if (trueend)
			return;

		// Without an arrow object there is nothing to move, so the update does nothing.
		if (playerController.powerArrow == null) {
			return;
		}

		// During the end wait the arrow stays still; when the timer runs out the player is placed
		// 4 units before the landing point, the high-arrow power is exited and player and camera
		// return to their in-game states.
		if( end ) {
			timeToEndTruly -= Time.deltaTime;
			if (timeToEndTruly <= 0) {
				playerController.transform.position = landingPos - playerController.transform.forward * 4;
				trueend = true;

				Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_HIGHARROW)].OnExit ();
				playerController.ChangeState(EPlayerState.PS_RUNNING);
				Game.Instance.cameraController.ChangeState(ECameraState.CS_INGAME);
				return;
			}
		}

		if (end) return;

		Vector3 lastPos = playerController.powerArrow.transform.position;

		// Update gravity overt velTotal
		velTotal.y += aY * Time.deltaTime;

		base.OnUpdate();

		// Position player to land point
		if (bPositionedPlayerToLandPos == false)
		{
			// Land runs once, only after powerDuration has counted down to zero and the arrow has
			// passed its apex.
			if( velTotal.y < 0 && powerDuration <= 0.0f ) { // If it goes downwards we position player to the landing pos
				Land ();
			}
		}

		UpdateLateral ();

		// Set new pos of powerArrow
		Vector3 offset = velTotal * Time.deltaTime;
		// velTotal is per second, so it is scaled by deltaTime here, while velLateral already
		// includes deltaTime from UpdateLateral.
		playerController.powerArrow.transform.position = playerController.powerArrow.transform.position + offset;
		playerController.powerArrow.transform.position += velLateral;

		playerController.powerArrow.transform.rotation = Quaternion.LookRotation( velTotal.normalized );

		// spingRotation drops by 270 degrees per second, spinning the arrow about its flight
		// direction.
		playerController.powerArrow.transform.Rotate( 0.0f , 0.0f , spingRotation , Space.Self );
		spingRotation += -0.75f * 360.0f * Time.deltaTime;

		// Only the horizontal part goes into deltaMove.
		offset.y = 0;
		deltaMove = offset.magnitude;

		// The ride ends below height 1, but only after Land has spawned the skeleton: coins and
		// effect are hidden and the skeleton is set to dead.
		if( playerController.powerArrow.transform.position.y < 1.0f ) {

			if( skeleton != null ) {
				if (nuvols) {
					nuvols.SetActive(false);
				}

				for (int i=0; i<coinsGenerated.Length; i++) {
					coinsGenerated[i].SetActive(false);
				}
				
				end = true;
				timeToEndTruly = 0.6f;
				((Skeleton)skeleton).ChangeState( ESkeletonStates.SKE_DEAD );
			}
		}

		powerDuration -= Time.deltaTime;
	}

	void UpdateLateral() {
		if (changeDir == 0) {

			velLateral = Vector3.zero;

		} else {

			velLateral = GetCorrectDir() * playerController.speedChangeLine * Time.deltaTime;
			accumul += velLateral;

			// Once accumul passes distanceChangeLine the overshoot is taken off this frame's step,
			// so the total shift equals distanceChangeLine exactly; for a distance of 10 with
			// accumul at 10.3, 0.3 is taken back.
			if (Mathf.Abs(accumul.magnitude) >= playerController.distanceChangeLine ) {

				float reduce = accumul.magnitude - playerController.distanceChangeLine;
				velLateral -= GetCorrectDir() * reduce;

				changeDir = 0;
			}
		}
	}
	
	void Land()
	{
		changeDir = 0;

		// A-B runs through the predicted landing point along the player's right, C-D along the
		// arrow's forward path; their intersection is the landing point corrected for any lane
		// change.
		Vector2 A = new Vector2( landingPos.x , landingPos.z );
		Vector2 B = A + new Vector2( playerController.transform.right.x , playerController.transform.right.z );
		Vector2 C = new Vector2(playerController.powerArrow.transform.position.x , playerController.powerArrow.transform.position.z);
		Vector2 D = C + new Vector2( playerController.transform.forward.x , playerController.transform.forward.z );

		Vector2 point = MathExtra.LineIntersectionPoint(A , B, C , D);

		landingPos.x = point.x;
		landingPos.z = point.y;

		// The player is put 15 units behind the landing point and the skeleton 3 units behind it,
		// facing the player.
		playerController.transform.position = landingPos - playerController.transform.forward * 15;
		bPositionedPlayerToLandPos = true;

		Game.Instance.worldGenerator.ReleaseAllPowerArrow();
		Game.Instance.worldGenerator.Regenerate();
		
		GameObject skel = Game.Instance.factory.GetObject( "ANIMAL Skeleton" );
		skel.SetActive(true);
		Animal animal = skel.GetComponent<Animal>();
		
		skel.transform.position = landingPos - playerController.transform.forward * 3;
		skel.transform.rotation = Quaternion.LookRotation(- playerController.transform.forward , Vector3.up);
		animal.SetWayPoint = Vector3.zero;
		animal.SubBlocTransform = Game.Instance.worldGenerator.rootBloc.transform;

		animal.Init();
		animal.Begin();
		animal.retarded = true;
		animal.stayStill = true;
		skeleton = animal;
		
		// Clears the same death counters as OnEnterState and hides the pursuer for the landing.
		playerController.timesToDie = 0;
		playerController.fTimeRecu = -1;
		
		Game.Instance.pursuerController.ChangeState( EPursuerStates.PURSUER_HIDDEN );

		landing = true;
	}

	void GenerateCoins () {
		currentCoinOffset = 0;
		int prevDir = 0;
		// One coin slot per 0.2 s of power, so 15 s gives 75 slots; slots whose time j*0.2 + 0.5
		// exceeds powerDuration are activated and stored but not positioned.
		int length = Mathf.FloorToInt (powerDuration / 0.2f);
		coinsGenerated = new GameObject[length];

		for (int j = 0; j < length; j++) {
			
			GameObject coinObject = Game.Instance.factory.GetObject ("Coin");
			coinObject.SetActive(true);
			coinsGenerated[j] = coinObject;
			coinObject.transform.rotation = Quaternion.LookRotation (playerController.transform.forward, Vector3.up);
			CoinController CoinComponent = coinObject.GetComponent<CoinController> ();
			
			CoinComponent.reset ();
			CoinComponent.startRotatingIn (j * 0.2f);
			
			Vector3 pos = Vector3.zero;
			float timeParam = j * 0.2f + 0.5f;

			if (timeParam > powerDuration) {
				continue;
			}

			pos.x = initialPos.x + (playerController.transform.forward.x)*v0xz*timeParam;
			pos.z = initialPos.z + (playerController.transform.forward.z)*v0xz*timeParam;
			// Each coin sits on the arc at time j*0.2 + 0.5 s, using the same v0xz, v0y and aY as
			// the arrow, so coins line up with the flight path.
			pos.y = initialPos.y + v0y*timeParam + 0.5f*aY *timeParam*timeParam;
			
			// Coin 0 never shifts; after a straight coin, Random.Range(0,9) gives left on 0 and
			// right on 1, each 1 in 9, else straight; the coin right after a shift never shifts,
			// so offsets build up by distanceChangeLine per shift.
			if (j == 0) {
				
			} else if (prevDir == 0) {
				
				int current = Random.Range(0,9);
				if (current == 0) {
					
					currentCoinOffset -= playerController.distanceChangeLine;
					prevDir = -1;
					
				} else if (current == 1) {
					
					currentCoinOffset += playerController.distanceChangeLine;
					prevDir = 1;
					
				} else {
					prevDir = 0;
				}
				
			} else if (prevDir == -1) {
				
				prevDir = 0;
				
			} else if (prevDir == 1) {
				
				prevDir = 0;
				
			}
			
			pos += playerController.transform.right * currentCoinOffset;
			
			CoinComponent.SetType( CoinsGenerator.TYPE.JUMP_HALF_PIPE );
			CoinComponent.setPosition(pos);
		}
	}

	protected override void DidTap(InputManager.MyInput input)
	{
	}
	
	protected override void DidSwipeUp(InputManager.MyInput input)
	{
	}
	
	protected override void DidSwipeDown(InputManager.MyInput input)
	{
	}
	
	protected override void DidSwipeLeft(InputManager.MyInput input) {
		
		// A lane change starts only when none is in progress and before landing; accumul is reset
		// for UpdateLateral.
		if (changeDir != 0 || landing)
			return;
		
		// We remove the copy of the input
		InputManager.remove( input );
		
		changeDir = -1;
		accumul = Vector3.zero;
	}
	
	protected override void DidSwipeRight(InputManager.MyInput input) {
		
		if (changeDir != 0 || landing)
			return;
		
		// We remove the copy of the input
		InputManager.remove( input );
		
		changeDir = 1;
		accumul = Vector3.zero;
	}

	private Vector3 GetCorrectDir() {

		// Right for 1, left otherwise; it is only called while changeDir is nonzero.
		return changeDir == 1 ? playerController.transform.right.normalized : -playerController.transform.right.normalized;
	}

}
