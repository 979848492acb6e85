/*
 * Runs the player character through a table of state objects keyed by EPlayerState. Initialize
 * picks the model and animator from GlobalData.currentCharacterPreset, builds one state per enum
 * value and enters initialState; it must run before OnUpdate. OnUpdate is a public per-frame
 * method rather than a Unity message. It updates powers and missions, computes the lane-change
 * step, runs the current state, applies corner turns, moves the CharacterController and adds
 * score. Trigger and collision callbacks switch to the hit, death and pool states. ChangeState
 * runs the old state's exit hook and the new state's enter hook.
 */
using UnityEngine;
using System.Collections;

public class PlayerStateController : MonoBehaviour {
	public EPlayerState currentStateEnum;
	public EPlayerState previousStateEnum;
	/// <summary>
	/// Set before the old state's OnExitState runs, so it holds the target state during both the
	/// exit and enter hooks.
	/// </summary>
	public EPlayerState futureStateEnum;
	public EPlayerState initialState;

	[Header("References")]
	public CharacterController character;
	public Animator animator;
	public PowerStateController powerController;

	[Header("Characters")]
	public Avatar MagoAvatar;
	public RuntimeAnimatorController MagoController;
	public GameObject MagoObject;
	public Avatar StaxxAvatar;
	public RuntimeAnimatorController StaxxController;
	public GameObject StaxxObject;
	public Avatar VegettaAvatar;
	public RuntimeAnimatorController VegettaController;
	public GameObject VegettaObject;
	public Avatar WillyAvatar;
	public RuntimeAnimatorController WillyController;
	public GameObject WillyObject;


	[Header("Input")]
	public float speed;
	public float speedChangeLine = 10f;
	public float distanceChangeLine = 2f;
	public Vector3 speedJump;
	public Vector3 speedSlide;

	[Header("Data")]
	public int changeDir = 0;
	/// <summary>
	/// Lateral distance summed during a lane change and compared against distanceChangeLine to end
	/// it.
	/// </summary>
	public Vector3 accumul = Vector3.zero;
	public bool isInsideRotatationTrigger = false;
	public Transform currentTriggerRotate;

	public Vector3 velLateral = Vector3.zero;
	public Vector3 velForward = Vector3.zero;
	public Vector3 velUp = Vector3.zero;

	public int almostDieDir = 0;
	public Vector3 lastVelLateral= Vector3.zero;
	public Vector3 lastPosition = Vector3.zero;
	/// <summary>
	/// When set, the current frame's OnUpdate ends by cancelling the lane change and entering
	/// PS_ALMOSTDIE.
	/// </summary>
	public bool almostDieASAP = false;

	public int timesToDie = 0;
	public float fTimeRecu;

	public GameObject iceBloc;
	public ParticleSystem[] FXcoinGrab;

	[HideInInspector] public GameObject powerArrow;

	public bool butHurtsLava = true;

	/// <summary>
	/// Maps each EPlayerState to its state instance. It is filled in Initialize, and a lookup of a
	/// value not added there yields null.
	/// </summary>
	Hashtable stateList;
	BasePlayerState currentState;

	InputManager.MyInput input;

	public BasePlayerState CurrentState {
		get { return currentState; }
	}

	public InputManager.MyInput Input {
		get { return input; }
	}

	/// <summary>
	/// Non-negative only after Rotate. OnUpdate then performs a single 90-degree turn and sets it
	/// back to -1.
	/// </summary>
	float timeLimitRotate;
	int rotateDir = 0; //-1 izq; 1 der
	int lastRotate = 0;

	/// <summary>
	/// Set when a lane change reaches distanceChangeLine. changeDir stays nonzero through the rest
	/// of that frame, including the current state's update, and is cleared at the start of the next
	/// OnUpdate.
	/// </summary>
	bool ResetChangeDirOnNextFrame = false;
	/// <summary>
	/// Pelvis bone of the active model; the ground raycast in OnUpdate starts here.
	/// </summary>
	Transform pelvis;

	[HideInInspector] public float lastTimeShot = 0f;

	public void Initialize() {

		// All four models are hidden first, so only the chosen preset's model ends up active.
		MagoObject.SetActive(false);
		WillyObject.SetActive(false);
		StaxxObject.SetActive(false);
		VegettaObject.SetActive(false);

		// Each case swaps the Animator's avatar and controller, activates the matching model and
		// finds its pelvis by child name. Presets outside 0 to 2 fall to the Mago branch, which is
		// also the preset 3 that the shooting methods treat specially.
		switch(GlobalData.currentCharacterPreset) {
		case 0:
			animator.avatar = StaxxAvatar;
			animator.runtimeAnimatorController = StaxxController;
			StaxxObject.SetActive(true);
			pelvis = StaxxObject.transform.FindChild("Bip_sTaXx_Pelvis").transform;
			break;
		case 1:
			animator.avatar = VegettaAvatar;
			animator.runtimeAnimatorController = VegettaController;
			VegettaObject.SetActive(true);
			pelvis = VegettaObject.transform.FindChild("Bip_sTaXx_Pelvis").transform;
			break;
		case 2:
			animator.avatar = WillyAvatar;
			animator.runtimeAnimatorController = WillyController;
			WillyObject.SetActive(true);
			pelvis = WillyObject.transform.FindChild("Bip_sTaXx_Pelvis").transform;
			break;
		default: //Mago
			animator.avatar = MagoAvatar;
			animator.runtimeAnimatorController = MagoController;
			MagoObject.SetActive(true);
			pelvis = MagoObject.transform.FindChild("bip_Magician_Pelvis").transform;
			break;
		}

		//Set states
		stateList = new Hashtable();
		stateList.Add(EPlayerState.PS_RUNNING, new PlayerRunState(this));
		stateList.Add(EPlayerState.PS_JUMP, new PlayerJumpState(this));
		stateList.Add(EPlayerState.PS_SLIDE, new PlayerSlideState(this));
		stateList.Add(EPlayerState.PS_ALMOSTDIE, new PlayerAlmostDieState(this));
		stateList.Add(EPlayerState.PS_LAND, new PlayerLandState(this));
		stateList.Add(EPlayerState.PS_FALL, new PlayerFallState(this));
		stateList.Add(EPlayerState.PS_FAILFRONT, new PlayerFailFrontState(this));
		stateList.Add(EPlayerState.PS_BURN_DEATH, new PlayerOnFireDeathState(this));
		stateList.Add(EPlayerState.PS_LAVAPOOL, new PlayerLavaPoolState(this));
		stateList.Add(EPlayerState.PS_DEAD, new PlayerDeadState(this));
		stateList.Add(EPlayerState.PS_FAILLATERAL, new PlayerFailLateralState(this));
		stateList.Add(EPlayerState.PS_WATERPOOL, new PlayerWaterPoolState(this));
		stateList.Add(EPlayerState.PS_POWERBOW, new PlayerPowerBowState(this));
		stateList.Add(EPlayerState.PS_FREEZE, new PlayerFreezeDeathState(this));
		stateList.Add(EPlayerState.PS_HIT, new PlayerHitState(this));

		// Per-run data is reset so a repeated Initialize starts fresh; a timeLimitRotate of -1
		// means no turn is pending.
		changeDir = 0;
		isInsideRotatationTrigger = false;
		timeLimitRotate = -1f;
		fTimeRecu = -1f;
		timesToDie = 0;

		// Powers are set up before the initial state's OnEnterState runs.
		powerController.InitPowers();

		SetInitialState(initialState);
	}

	/// <summary>
	/// Enters the first state without any OnExitState call, mission counting or death voice.
	/// Previous and current both become newState. A missing table entry leaves currentState null
	/// and skips the enter hook.
	/// </summary>
	void SetInitialState(EPlayerState newState) {
		currentState = stateList[newState] as BasePlayerState;
		if(currentState != null) {
			currentState.OnEnterState();
		}
		previousStateEnum = newState;
		currentStateEnum = newState;
	}

	/// <summary>
	/// Records the previous and future enums, counts jump, slide and near-miss missions, exits the
	/// old state and enters the new one. currentStateEnum is updated last, so OnEnterState still
	/// sees the old value there and the new one in futureStateEnum.
	/// </summary>
	public void ChangeState(EPlayerState newState) {
		previousStateEnum = currentStateEnum;
		futureStateEnum = newState;

		if(newState == EPlayerState.PS_JUMP) {
            MissionControl.UpdateMission(MissionControl.MISSION_TYPE.JUMP, 1);
		} else if(newState == EPlayerState.PS_SLIDE) {
            MissionControl.UpdateMission(MissionControl.MISSION_TYPE.TACKLE, 1);
		} else if(newState == EPlayerState.PS_ALMOSTDIE) {
            MissionControl.UpdateMission(MissionControl.MISSION_TYPE.MISTAKE, 1);
		}

		if(currentState != null) {
			currentState.OnExitState();
		}

		currentState = stateList[newState] as BasePlayerState;
		currentState.OnEnterState();
		currentStateEnum = newState;

		// The fail, hit, freeze and pool states play the death voice; PS_DEAD and PS_FALL do not.
		if(newState == EPlayerState.PS_BURN_DEATH ||
		   newState == EPlayerState.PS_FAILFRONT ||
		   newState == EPlayerState.PS_FAILLATERAL ||
		   newState == EPlayerState.PS_FREEZE ||
		   newState == EPlayerState.PS_HIT ||
		   newState == EPlayerState.PS_LAVAPOOL ||
		   newState == EPlayerState.PS_WATERPOOL) {
			AudioManager.instance.PlayVoiceDeath();
		}	
	}

	/// <summary>
	/// Queues a 90-degree turn (-1 left, 1 right). The next OnUpdate applies it after the current
	/// state's update and snaps the player to currentTriggerRotate, which must be assigned by then.
	/// </summary>
	public void Rotate(int dir) {
		lastRotate = 1; timeLimitRotate = 0.2f; rotateDir = dir;
	}

	public void OnUpdate() {

		powerController.OnUpdate();

		// Finishes a lane change that completed in the previous frame.
		if(ResetChangeDirOnNextFrame) {
			changeDir = 0;
			ResetChangeDirOnNextFrame = false;
		}

		// Accumulates time while the coin count is zero and reports only whole-second steps. For
		// example, timeNoCoins going from 2.9 to 3.05 floors to 3, so 3 - 2 = 1 second is reported
		// and timeNoCoinsInt becomes 3.
		if(GlobalData.coins == 0) {
			MissionControl.timeNoCoins += Time.deltaTime;
			int seconds  = Mathf.FloorToInt(MissionControl.timeNoCoins);

			if(MissionControl.timeNoCoinsInt != seconds) {
				MissionControl.UpdateMission(MissionControl.MISSION_TYPE.TIME_NO_COINS_INITIAL, seconds - MissionControl.timeNoCoinsInt);
				MissionControl.timeNoCoinsInt = seconds;
			}
		}

		RaycastHit hit;
		// A downward ray from the pelvis ignores layers 8, 9, 10 and 16 and finds what the
		// airborne player passes over. Storing the last object hit stops one jump over the same
		// object from being counted on every frame.
		if(currentStateEnum != EPlayerState.PS_DEAD &&
		   Physics.Raycast(pelvis.position, -Vector3.up, out hit, float.PositiveInfinity, ~(1 << 8 | 1 << 9 | 1 << 10 | 1 << 16))) {


			string tag = hit.collider.tag;
			string name = hit.collider.name;

			if(!character.isGrounded) {
				if(tag.Equals("Spider") && MissionControl.lastFenceObject != hit.collider.gameObject) {
					MissionControl.lastFenceObject = hit.collider.gameObject;
					MissionControl.UpdateMission(MissionControl.MISSION_TYPE.JUMP_UP_SPIDER, 1);
				}
				else if(name.Contains("Valla") || name.Contains("_Spikes")) {
					if(MissionControl.lastRivalObject != hit.collider.gameObject) {
						MissionControl.lastRivalObject = hit.collider.gameObject;
						MissionControl.UpdateMission(MissionControl.MISSION_TYPE.PASS_FENCE, 1);
					}
				}
			}
		}

		// Input is read after the mission checks and before movement, so the current state sees
		// this frame's input through Input.
		input = InputManager.getMyInput();

		// During the power bow, the coin-grab effect's parent follows the launched arrow;
		// otherwise it is put back at a fixed local height above the player.
		if(currentStateEnum == EPlayerState.PS_POWERBOW && powerArrow) {
			Game.Instance.playerController.FXcoinGrab[0].transform.parent.position = powerArrow.transform.position;
		} else
			Game.Instance.playerController.FXcoinGrab[0].transform.parent.localPosition = new Vector3(0f, 2.149f, 0f);

		// Lateral movement is not recomputed in PS_ALMOSTDIE, so velLateral keeps its last value
		// there. The almostDieASAP path zeroes it before entering that state.
		if(currentStateEnum != EPlayerState.PS_ALMOSTDIE) {

			if(changeDir == 0) {
				velLateral = Vector3.zero;
			}
			else {
				// The direction comes from GetCorrectDir, so it follows the player's current
				// facing after corner turns.
				velLateral = GetCorrectDir()*speedChangeLine*Time.deltaTime;
				accumul += velLateral;

				float accumulMag = Mathf.Abs(accumul.magnitude);
				// The overshoot is trimmed so total travel equals distanceChangeLine. For example,
				// with a distance of 2 and accumul reaching 2.15, this frame's step is shortened
				// by 0.15.
				if(accumulMag >= distanceChangeLine) {
					float ext = accumul.magnitude - distanceChangeLine;
					velLateral -= GetCorrectDir()*ext;

					ResetChangeDirOnNextFrame = true;
				}

				lastVelLateral = velLateral;
			}
		}

		// The state updates after the lateral step and before the move below, so any velocity it
		// sets is applied this frame.
		if(currentState != null) {
			currentState.OnUpdate();
		}

		// A pending turn snaps the player 0.2 above the trigger, turns 90 degrees about local up
		// and zeroes forward speed. Resetting to -1 keeps the value negative, so the turn happens
		// exactly once.
		if(timeLimitRotate >= 0f) {

			transform.position = currentTriggerRotate.transform.position + Vector3.up*0.2f;
			
			if(rotateDir == -1) {
				transform.Rotate(0f, -90f, 0f, Space.Self);
			}
			else if(rotateDir == 1) {
				transform.Rotate(0f, 90f, 0f, Space.Self);
			}

			timeLimitRotate = -1f;

			timeLimitRotate -= Time.deltaTime;

			velForward = Vector3.zero;
		}
		else {
			timeLimitRotate = -1f;
		}

		// Only velForward and velUp are scaled by deltaTime here; velLateral is already a
		// per-frame displacement.
		Vector3 totalMovement = velForward*Time.deltaTime +
			velLateral +
				velUp*Time.deltaTime;
		
		character.Move(totalMovement);


		// The run sound loops only above a forward speed of 5 units per second and outside the
		// listed death, fall, jump, pool and power bow states.
		if( velForward.magnitude > 5f &&
		   currentStateEnum != EPlayerState.PS_DEAD &&
		   currentStateEnum != EPlayerState.PS_BURN_DEATH &&
		   currentStateEnum != EPlayerState.PS_FAILFRONT &&
		   currentStateEnum != EPlayerState.PS_FAILLATERAL &&
		   currentStateEnum != EPlayerState.PS_FALL &&
		   currentStateEnum != EPlayerState.PS_POWERBOW &&
		   currentStateEnum != EPlayerState.PS_WATERPOOL &&
		   currentStateEnum != EPlayerState.PS_LAVAPOOL &&
		   currentStateEnum != EPlayerState.PS_JUMP ) {
			if(!AudioManager.instance.runSource.isPlaying) {
				AudioManager.instance.runSource.Play();
			}
		}
		else {
			if(AudioManager.instance.runSource.isPlaying) {
				AudioManager.instance.runSource.Stop();
			}
		}



		// Recomputed every frame. For example, base 1, offset 1 and x 2 give (1 + 1) * 2 = 4.
		GlobalData.scoreMult = (GlobalData.baseMult + GlobalData.offsetMult)*GlobalData.xMult;

		double deltaMove = 0;

		// In the power bow state, distance comes from that state's deltaMove instead of forward
		// velocity.
		if(currentStateEnum == EPlayerState.PS_POWERBOW) {
			float deltaMovePower = ((currentState as PlayerPowerBowState).deltaMove);
			deltaMove = deltaMovePower*GlobalData.scoreMult;
		}
		else {
			Vector3 relativeMovement = velForward*Time.deltaTime;
			deltaMove = relativeMovement.magnitude*GlobalData.scoreMult;
		}

		// fakeScore keeps the fraction; only the whole part above score is added and reported. For
		// example, with score 10 and fakeScore 10.6 plus 0.7, fakeScore is 11.3, so 1 is added and
		// 0.3 carries over. Score does not grow in boss mode or while dead.
		if(!Biomes.isBossMode && currentStateEnum != EPlayerState.PS_DEAD) {
			GlobalData.fakeScore += deltaMove;
			double extraGeneral = GlobalData.fakeScore - GlobalData.score;
			int extraEntero = (int)System.Math.Floor(extraGeneral);
			GlobalData.score += extraEntero;
			MissionControl.UpdateMission(MissionControl.MISSION_TYPE.SCORE, extraEntero);
		}

		// The near-miss state starts only after this frame's movement and scoring, with the lane
		// change cancelled.
		if(almostDieASAP) {
			almostDieASAP = false;
			changeDir = 0;
			velLateral = Vector3.zero;
			ChangeState(EPlayerState.PS_ALMOSTDIE);
		}

		// Falling below y = -15 kills the player; the state check keeps ChangeState from repeating
		// every frame.
		if(transform.position.y < -15f && currentStateEnum != EPlayerState.PS_DEAD) {
			ChangeState(EPlayerState.PS_DEAD);
		}
	}

	/// <summary>
	/// Clears each listed animator trigger, so a trigger set earlier but not yet consumed cannot
	/// fire a transition later.
	/// </summary>
	public void ResetAllTriggers() {
		animator.ResetTrigger("tFall");
		animator.ResetTrigger("tFailFront");
		animator.ResetTrigger("tLand");
		animator.ResetTrigger("tRun");
		animator.ResetTrigger("tSlide");
		animator.ResetTrigger("tJump");
		animator.ResetTrigger("tChangeLineLeft");
		animator.ResetTrigger("tChangeLineRight");
		animator.ResetTrigger("tMistakeLeft");
		animator.ResetTrigger("tMistakeRight");
		animator.ResetTrigger("tBurnAss");
		animator.ResetTrigger("tBurnLand");
		animator.ResetTrigger("tFailLateral");
		animator.ResetTrigger("tPowerShootBow");
		animator.ResetTrigger("tFailFront2");
	}

	/// <summary>
	/// Entering runs the same checks as staying inside, so hazards react on the first contact
	/// frame.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		OnTriggerStay(other);
	}
   
	void OnTriggerStay(Collider other) {
		// All trigger hazards are ignored during the power bow.
		if(currentStateEnum == EPlayerState.PS_POWERBOW) { return; }

		if(other.tag == "SEA_LAVA") { //mar de lava
			// First contact with lava starts the burn death and lifts the player to 1 unit above
			// the surface. Once burning, sinking more than 4 below the surface pins the player at
			// that depth and switches to the lava pool state.
			if(currentStateEnum != EPlayerState.PS_BURN_DEATH && currentStateEnum != EPlayerState.PS_LAVAPOOL && currentStateEnum != EPlayerState.PS_DEAD && currentStateEnum != EPlayerState.PS_FREEZE) {
				ChangeState(EPlayerState.PS_BURN_DEATH);
				Vector3 pos = transform.position;
				pos.y = other.transform.position.y + 1f;
				transform.position = pos;
			}
			else {
				if(transform.position.y < other.transform.position.y-4f && currentStateEnum == EPlayerState.PS_BURN_DEATH && currentStateEnum != EPlayerState.PS_FREEZE) {
					Vector3 pos = transform.position;
					pos.y = other.transform.position.y-4f;
					transform.position = pos;
					ChangeState(EPlayerState.PS_LAVAPOOL);
				}
			}
		}
		else if(other.tag == "SEA_WATER") { //mar de agua
			// The player must sink more than 2 below the surface to count, and is then placed 4
			// below it.
			if(transform.position.y < other.transform.position.y-2f && currentStateEnum != EPlayerState.PS_WATERPOOL && currentStateEnum != EPlayerState.PS_DEAD && currentStateEnum != EPlayerState.PS_FREEZE) {
				Vector3 pos = transform.position;
				pos.y = other.transform.position.y-4f;
				transform.position = pos;
				ChangeState(EPlayerState.PS_WATERPOOL);
			}
		}
		else if(other.tag == "SEA_SPACE") { //mar del espacio
			// Uses the same depth rule as water but goes straight to PS_DEAD.
			if(transform.position.y < other.transform.position.y-2f && currentStateEnum != EPlayerState.PS_WATERPOOL && currentStateEnum != EPlayerState.PS_DEAD && currentStateEnum != EPlayerState.PS_FREEZE) {
				Vector3 pos = transform.position;
				pos.y = other.transform.position.y-4f;
				transform.position = pos;
				ChangeState(EPlayerState.PS_DEAD);
			}
		}
		else if(other.name == "HitTrigger" && currentStateEnum != EPlayerState.PS_HIT && currentStateEnum != EPlayerState.PS_DEAD && currentStateEnum != EPlayerState.PS_FREEZE) {
			Game.Instance.playerController.ChangeState(EPlayerState.PS_HIT);
		}
		else if(other.name == "TRG Spikes" &&
			currentStateEnum != EPlayerState.PS_BURN_DEATH && currentStateEnum != EPlayerState.PS_WATERPOOL &&
			currentStateEnum != EPlayerState.PS_DEAD && currentStateEnum != EPlayerState.PS_FREEZE) {
			// Cleared before entering PS_BURN_DEATH, so the state sees false for a spike death;
			// the lava branch leaves the field unchanged.
			butHurtsLava = false;
			ChangeState(EPlayerState.PS_BURN_DEATH);
		}
	}

	/// <summary>
	/// Passes CharacterController collisions to the current state, which Initialize must have set
	/// before the first Move.
	/// </summary>
	void OnControllerColliderHit(ControllerColliderHit hit) {
		currentState.OnCollision(hit);
	}

	/// <summary>
	/// Takes a pooled projectile (a fireball for preset 3, an arrow otherwise) and fires it along
	/// the player's facing. It starts 0.7 high while sliding and 1.4 high otherwise, and the shot
	/// time is stored in lastTimeShot.
	/// </summary>
	public void PlayerShootArrow() {

		if(GlobalData.currentCharacterPreset == 3)
			AudioManager.instance.PlaySoundPlayer("mago_tira bola", 1f);
		else
			AudioManager.instance.PlaySoundPlayer("Flecha_Tirar_1", 1f);

		GameObject arrowObj = Game.Instance.factory.GetObject(GlobalData.currentCharacterPreset == 3 ? "Bola de fuego luz" : "ITEM Launch Arrow");

		arrowObj.transform.position = transform.position + Vector3.up*((currentStateEnum == EPlayerState.PS_SLIDE) ? 0.7f : 1.4f);
		arrowObj.transform.rotation = Quaternion.LookRotation(transform.forward, Vector3.up);
		arrowObj.transform.localScale = new Vector3(1f, 1f, 1f);
		arrowObj.SetActive(true);
		ArrowProjectile projectile = arrowObj.GetComponent<ArrowProjectile>();
		projectile.enabled = true;
		projectile.OnCreate();
		MissionControl.UpdateMission(MissionControl.MISSION_TYPE.SHOOT_ARROW, 1);
		lastTimeShot = Time.time;
	}

	/// <summary>
	/// Fires the power shot pitched 60 degrees upward and keeps it in powerArrow, so OnUpdate moves
	/// the coin effect with it. It disables the ArrowProjectile component right after OnCreate and
	/// switches the camera to the power bow view.
	/// </summary>
	private void OnPlayerPowerShootArrow() {

		if(GlobalData.currentCharacterPreset == 3)
			AudioManager.instance.PlaySoundPlayer("mago_tira bola", 1f);
		else
			AudioManager.instance.PlaySoundPlayer("Flecha_Tirar_1", 1f);

		GameObject arrowObj = Game.Instance.factory.GetObject(GlobalData.currentCharacterPreset == 3 ? "Bola de fuego luz" : "ITEM Launch Arrow");

		arrowObj.transform.position = transform.position + Vector3.up*0.7f;
		arrowObj.transform.rotation = Quaternion.LookRotation(transform.forward, Vector3.up);
		arrowObj.transform.localRotation *= Quaternion.Euler(-60f, 0f, 0f);
		arrowObj.transform.localScale = new Vector3(1f, 1f, 1f);
		arrowObj.SetActive(true);

		powerArrow = arrowObj;

		ArrowProjectile projectile = arrowObj.GetComponent<ArrowProjectile>();
		projectile.enabled = true;
		projectile.OnCreate();


		// Non-fireball arrows get a 0.2 s trail and local-space particles.
		if(GlobalData.currentCharacterPreset != 3) {
			projectile.trail.time = 0.2f;
			projectile.ps.simulationSpace = ParticleSystemSimulationSpace.Local;
		}

		projectile.enabled = false;

		Game.Instance.cameraController.ChangeState(ECameraState.CS_POWERBOW);
	}

	/// <summary>
	/// A changeDir of 1 gives the player's right; any other value, 0 included, gives the left.
	/// </summary>
	public Vector3 GetCorrectDir() {
		return (changeDir == 1) ?
				transform.right.normalized
				: -transform.right.normalized;
	}
}
