/*
 * A boss dragon that runs through a table of state objects, flies in three lanes, shoots spreads
 * of fireballs and updates a health bar. Init sets its hit points and texture from the biome
 * round. The player touching its trigger starts the intro. Each frame the current state writes
 * velForward, velLateral and velUp, and OnUpdate adds them to the position. Hit lowers health and
 * either enters the dead state or plays a damage reaction, saving the interrupted animation for
 * RestoreAnimation.
 */
using UnityEngine;
using System.Collections;


public class Dragon : Animal {
	
	public Animator animatorFly;
	
	public GameObject goDragon;
	public float zOffsetFromPlayer;
	
	public GameObject fxDust;
	public Transform trMouth;
	public GameObject fxExplosion;
	
	public GameObject model;
	
	public Transform canvasTr;
	
		
	public SkinnedMeshRenderer skinnedRenderer;
	public Texture[] texs;
	public UnityEngine.UI.Image imageBar ;
	
	public EDragonStates currentStateEnum;
	public EDragonStates previousStateEnum;
	public EDragonStates futureStateEnum;
	
	public EDragonStates initialState;
	Hashtable stateList;
	
	[HideInInspector]
	public BaseDragonState currentState;
	
	[HideInInspector]
	public Vector3 velForward;
	[HideInInspector]
	public Vector3 velLateral;
	[HideInInspector]
	public Vector3 velUp;
	
	//-1 left, 0 center ,1 right
	[HideInInspector]
	public int currentLine;
	
	[HideInInspector]
	public int difficulty;
	/// <summary>
	/// Counts attacks since the last flight special and raises that special's chance in
	/// CalculateNextMove.
	/// </summary>
	[HideInInspector]
	public int nStatesNoSpecial;
	

	/// <summary>
	/// Set on the player's first trigger contact, so the intro plays only once per Init.
	/// </summary>
	bool start;
		
	public AudioSource audioSource;
				
	/// <summary>
	/// The animator state hash and progress saved when a damage reaction starts, and replayed by
	/// RestoreAnimation.
	/// </summary>
	int lastAnimationClipHash;
	float lastNormalizedTime;
	void Awake () {
		stateList = new Hashtable();
		
		stateList.Add(EDragonStates.D_IDLE,new DragonIdleState(this));
		stateList.Add(EDragonStates.D_FLY1,new DragonFly1State(this));
		stateList.Add(EDragonStates.D_DEAD,new DragonDeadState(this));
		stateList.Add(EDragonStates.D_FLY2,new DragonFly2State(this));
		stateList.Add(EDragonStates.D_FLY3,new DragonFly3State(this));
		stateList.Add(EDragonStates.D_INTRO,new DragonIntroState(this));
		stateList.Add(EDragonStates.D_ATTACK,new DragonAttackState(this));
		stateList.Add(EDragonStates.D_MOVE_LEFT,new DragonMoveLeftState(this));
		stateList.Add(EDragonStates.D_MOVE_RIGHT,new DragonMoveRightState(this));
	}
	
	public void ChangeState(EDragonStates newState)
	{
		previousStateEnum = currentStateEnum;
		futureStateEnum = newState;
		
		if(currentState != null)
		{
			currentState.OnExitState();
		}			
		// currentStateEnum changes only after OnEnterState returns, so the entering state still
		// sees the previous value.
		currentState = stateList[newState] as BaseDragonState;
		currentState.OnEnterState();
		currentStateEnum = newState;
	}
	
	override public void Init ()
	{
		animatorFly.enabled = true;
		
		retarded = false;
		stayStill = false;
		
		// With no current state, OnUpdate steers nothing until the intro starts, and the next
		// ChangeState skips OnExitState.
		currentState = null;		
		currentLine = 0;
		start = false;
		
		// Difficulty is the round counter minus one, clamped to 1..10. Round 4 gives 3, and
		// totalhp becomes 25 + 30 = 55.
		difficulty = Biomes.numVolta-1;
		difficulty = Mathf.Clamp(difficulty,1,10);
		
		totalhp  = 25+difficulty*10; 
		
		hp = totalhp;
		
		imageBar.fillAmount = (float)hp/(float)totalhp;
		
		// texs must hold at least difficulty entries.
		skinnedRenderer.sharedMaterial.mainTexture = texs[difficulty-1];
		
		velForward = Vector3.zero;
		velLateral = Vector3.zero;
		velUp = Vector3.zero;
		
		model.SetActive(true);
		fxExplosion.SetActive(false);
		NGUITools.SetActiveChildren(goDragon,false);
	}
	
	/// <summary>
	/// First contact is handled the same way as continued contact.
	/// </summary>
	void OnTriggerEnter(Collider c){
		OnTriggerStay(c);
	}
	
	void OnTriggerStay(Collider c)
	{
		if(c.tag=="Player" && !start)
		{		
			start = true;
			
			ChangeState(EDragonStates.D_INTRO);
			audioSource.Play();
			AudioManager.instance.PlayOnceDelayed(audioSource,"dragon_llegada",0.3f,1.0f);
		}
	}
	
	public void SpawnFireBall(DragonShootParameters settings){
		
		int numProjectiles = settings.n;
		int angle = settings.angle;
		
		// An even count spreads in steps of angle/n, starting at -angle/2 and stopping one step
		// short of +angle/2. With n=4 and angle=60, the yaws are -30, -15, 0 and 15.
		if(numProjectiles%2==0){
			for(int i = 0; i < numProjectiles; i++)
			{
				GameObject fireBall = Game.Instance.factory.GetObject("OBJ_DragonBall_FX");
				fireBall.SetActive(true);
				fireBall.transform.position = trMouth.position;
				
				// Each ball starts facing against the player's heading, and its spread yaw is
				// applied on top of that.
				fireBall.transform.rotation = Quaternion.LookRotation(-Game.Instance.playerController.transform.forward,Vector3.up);
				
				float a = angle;
				float offsetAngle = a/numProjectiles;
				
				float halfAngle = a/2.0f;
				
				fireBall.transform.localRotation = fireBall.transform.localRotation*Quaternion.Euler(0,-(((-i)*offsetAngle)+halfAngle),0);
				
				DragonProjectile dp = fireBall.GetComponent<DragonProjectile>();
				dp.SetTimeOut(2.0f);
				
				// t = (difficulty-1)/9, so difficulty 1 gives speed 25 and difficulty 10 gives 35.
				float speed = Mathf.Lerp(25.0f,35.0f,(1.0f/9.0f*(difficulty))-1.0f/9.0f);
				
				dp.SetSpeed(speed);
				
				dp.dir = Quaternion.LookRotation(fireBall.transform.forward);
				
				dp.OnCreate();
				
			}
			
		}else{
			
			for(int i = 0; i < numProjectiles; i++)
			{
				GameObject fireBall = Game.Instance.factory.GetObject("OBJ_DragonBall_FX");
				fireBall.SetActive(true);
				fireBall.transform.position = trMouth.position;
				
				fireBall.transform.rotation = Quaternion.LookRotation(-Game.Instance.playerController.transform.forward,Vector3.up);
				
				float a = angle;
				
				float offsetAngle;
				
				if(numProjectiles==1){
					offsetAngle=0.0f;
				}
				else{
					// An odd count uses angle/(n-1), so the spread reaches both edges: n=3 and
					// angle=60 give -30, 0 and 30. A single ball uses an offset of 0 and flies
					// straight when angle is 0, as DragonEvents passes.
					offsetAngle = a/(numProjectiles-1);
				}
				
				
				float halfAngle = a/2.0f;
				
				fireBall.transform.localRotation = fireBall.transform.localRotation*Quaternion.Euler(0,-(((-i)*offsetAngle)+halfAngle),0);
				
				DragonProjectile dp = fireBall.GetComponent<DragonProjectile>();
				dp.SetTimeOut(3.0f);
				
				float speed;
				
				if(numProjectiles==1){
					// Every ball in this branch lives 3 s. A single ball is slower, at 15 to 25
					// over the same difficulty range.
					speed = Mathf.Lerp(15.0f,25.0f,(1.0f/9.0f*(difficulty))-1.0f/9.0f);
				}
				else{
					speed = Mathf.Lerp(25.0f,35.0f,(1.0f/9.0f*(difficulty))-1.0f/9.0f);
				}
				
				
				float speedAbs = Mathf.Abs(speed);
				
				dp.dir = Quaternion.LookRotation(fireBall.transform.forward);
				
				dp.SetSpeed(speedAbs);
				
				dp.OnCreate();
				
			}
			
		}
		
		// The sound is chosen by count: exactly 3, more than 3, or otherwise (1 or 2) the
		// single-shot sound.
		if(numProjectiles==3){
			AudioManager.instance.PlayOnceDelayed(audioSource,"dragon_ataque 3 bolas",0.0f,1.0f);
		}
		else if(numProjectiles>3){
			AudioManager.instance.PlayOnceDelayed(audioSource,"dragon_ataque 5 bolas",0.0f,1.0f);
		}
		else{
			AudioManager.instance.PlayOnceDelayed(audioSource,"dragon_ataque bola energia",0.0f,1.0f);
		}
	}
	
	/// <summary>
	/// Clears every trigger this code uses, so an earlier pending one cannot fire along with the
	/// next SetTrigger.
	/// </summary>
	public void ResetAllTriggers(){
		
		animator.ResetTrigger("tIdle");
		animator.ResetTrigger("tAttack");
		animator.ResetTrigger("tFly");
		animator.ResetTrigger("tDamaged");
		animator.ResetTrigger("tMoveLeft");
		animator.ResetTrigger("tMoveRight");
		animator.ResetTrigger("tDead");
	}
	
	public void Hit(Vector3 point, bool isCritical){
	
		if(currentStateEnum == EDragonStates.D_DEAD){
			return;
		}
		
		// A critical hit takes 3 points and any other hit takes 1. From 2 hp, a critical hit
		// leaves -1, which still reaches the dead branch.
		hp-=(isCritical)?3:1;
		
		imageBar.fillAmount = (float)hp/(float)totalhp;
		

		GameObject fx;
		
		if(isCritical){
			fx = Game.Instance.factory.GetObject("Hit DRAGON CRIT");
		}else{
			fx = Game.Instance.factory.GetObject("Hit DRAGON");
		}
		
		fx.SetActive(true);
		fx.transform.position = point;
		
		fx.transform.rotation = Quaternion.LookRotation(Game.Instance.playerController.transform.forward);
			
		ParticlesHit ps = fx.GetComponent<ParticlesHit>();
			
		ps.follow = goDragon.transform;
		ps.offset = point-goDragon.transform.position;
			
		// Each child system is cleared before Play, so the burst starts fresh on an object fetched
		// from the factory.
		for(int i=0;i<ps.pss.Length;i++){
			ps.pss[i].Clear();
			ps.pss[i].Play();
		}
		
		if(hp <= 0){
			
			ChangeState(EDragonStates.D_DEAD);
			MissionControl.UpdateMission(MissionControl.MISSION_TYPE.DEFEAT_DRAGON,1);
		}
		else {			
			// The damage reaction is skipped while the dragon is already damaged, mid-transition
			// or in any flight special. Otherwise the current clip and its time are saved first,
			// so DragonEvents can resume them when the damaged clip ends.
			if(!animator.GetCurrentAnimatorStateInfo(0).IsName("damaged") &&
			   !animator.IsInTransition(0) &&
			   currentStateEnum != EDragonStates.D_FLY1 &&
			   currentStateEnum != EDragonStates.D_FLY2 &&
			   currentStateEnum != EDragonStates.D_FLY3){
				lastAnimationClipHash = animator.GetCurrentAnimatorStateInfo(0).nameHash;
				lastNormalizedTime = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
				
				ResetAllTriggers();
				animator.SetTrigger("tDamaged");
			}
			AudioManager.instance.PlayOnceDelayed(audioSource,"dragon_dan_o flecha",0.0f,1.0f);
		}
		
		
	}
	
	public void RestoreAnimation(){
		animator.Play(lastAnimationClipHash,0,lastNormalizedTime);
	}
	
	protected override void OnUpdate ()
	{
		base.OnUpdate ();
		
		if (currentState!=null) {
			currentState.OnUpdate();
		}
		
		Vector3 vel = velForward+velLateral+velUp;
		
		// The velocities are per-frame displacements, added without deltaTime scaling.
		transform.position += vel;
		
		canvasTr.rotation = Quaternion.LookRotation (Game.Instance.cameraController.transform.position-canvasTr.position);
		// The LookRotation points toward the camera, and the 180° turn about Y makes the canvas
		// front face it.
		canvasTr.rotation = canvasTr.rotation*Quaternion.Euler(0.0f,180.0f,0.0f);
		
	}
	
}
