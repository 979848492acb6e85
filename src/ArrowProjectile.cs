/*
 * Moves a shot along its forward axis each frame and raycasts ahead for hits, because
 * BaseProjectile skips physics collision callbacks for this type. Shots whose name contains "Bola"
 * take separate paths throughout. OnCreate resets the shot to FLYING. OnUpdate moves it, passes
 * raycast hits to OnCollision, keeps it on a dragon joint while FIXED, and deactivates it when its
 * travel limit or timeOut runs out. OnCollision chooses BOUNCING or FIXED by what was struck,
 * notifies the target and missions, and spawns hit effects.
 */
using UnityEngine;

public class ArrowProjectile : BaseProjectile {
	/// <summary>
	/// In FLYING the script moves the shot. In BOUNCING physics moves it with no constraints. In
	/// FIXED script movement stops, and the shot is pinned to TRJoint when one is set.
	/// </summary>
	public enum ARROW_STATE
	{
		FLYING,
		BOUNCING,
		FIXED,
	}
	
	public ParticleSystem ps;
	public TrailRenderer trail;

	//particules impacte bola
	public ParticleSystem fxImpactBola;
	
	//objectes de la bola
	public GameObject meshBolaGO;

	[HideInInspector]
	public ARROW_STATE state;
	/// <summary>
	/// Dragon collider transform the shot sticks to; while it is null, FIXED leaves the shot where
	/// it is.
	/// </summary>
	private Transform TRJoint;
	/// <summary>
	/// Example: a joint at (10,0,0) with no rotation and a shot at (11,2,0) give (1,2,0), so when
	/// the joint moves to (12,0,0) the shot is placed at (13,2,0).
	/// </summary>
	private Vector3 positionOffset;
	/// <summary>
	/// Distance flown so far. Flight ends at 48 units, which is about 0.32 seconds at 150 units per
	/// second.
	/// </summary>
	private float accum;
	private Quaternion rotOffset;
	
	/// <summary>
	/// Must run on every reuse, because OnDestroy only deactivates the GameObject and OnCollision
	/// leaves the state, constraints, trail and effects changed.
	/// </summary>
	public override void OnCreate(){
		accum = 0;
		timeOut = 1.2f;
		
		//depen del tp flecha o bola
		if(!name.Contains("Bola"))
		{
			// OnCollision sets the trail time to 0, so it is restored here.
			trail.time = 0.2f;
		}
		else
		{
			//aturem particules per si de cas
			fxImpactBola.Clear();
			fxImpactBola.Stop();
			
			meshBolaGO.SetActive(true);
		}
		
		//resetejem els seeitngs del rigidbody
		rigidbody.isKinematic = false;
		// While flying the transform is moved directly, so physics stays frozen until a hit frees
		// it.
		rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		
		state = ARROW_STATE.FLYING;
		
		if(!name.Contains("Bola"))
			//quan son flechas 
			ps.simulationSpace = ParticleSystemSimulationSpace.World;
	}

	public override void OnDestroy(){
		gameObject.SetActive(false);
	}

	public override void OnUpdate(){
		if(Game.Instance == null)
			return;
		
		if(state == ARROW_STATE.FLYING)
		{	
			// Speed is a fixed 150 units per second; the inherited speed field is not used here.
			Vector3 delta = transform.forward * 150 * Time.deltaTime;

			accum += delta.magnitude;
			// At the travel limit a plain shot vanishes at once, while a "Bola" shot plays its
			// impact effect and waits out a 0.3 second timeOut.
			if(accum >= 48){
				if(!name.Contains("Bola"))
				{
					OnDestroy();
				}
				else
				{
					fxImpactBola.Clear();
					fxImpactBola.Play();
					
					//amaguem el mesh
					meshBolaGO.SetActive(false);
					
					state = ARROW_STATE.FIXED;
					rigidbody.constraints = RigidbodyConstraints.FreezeAll;
					
					timeOut = 0.3f;
					TRJoint = null;
				}
			return;
			}
			Debug.DrawRay(transform.position, delta + 
						  delta.normalized * (delta.magnitude + 0.5f),
						  Color.green);
			
			RaycastHit hit;
			// The ray reaches 0.5 units past this frame's step, so a target just ahead is caught
			// before the shot moves into or past it.
			if(Physics.Raycast(transform.position, delta.normalized,
			                   out hit,
			                   delta.magnitude + 0.5f,
			                   Game.Instance.arrowMask))
			{
				OnCollision(hit.collider);
			}
			
			// A shot that hit something does not go on through it.
			if(state == ARROW_STATE.FLYING)
				transform.position += delta;
			
			// Spins the shot about its own forward axis at 270 degrees per second.
			transform.Rotate(0,0,270 * Time.deltaTime, Space.Self);
			
		}
		else if(state == ARROW_STATE.FIXED)
		{
			// Rebuilds the world pose from the joint every frame so the shot follows the moving
			// dragon part.
			if(TRJoint){
				transform.position = TRJoint.position + TRJoint.rotation * positionOffset;
				transform.rotation = TRJoint.rotation * rotOffset;
			}
		}
		
		// timeOut is tested before it is decremented, so removal comes on the frame after it
		// reaches zero. The countdown runs in every state.
		if(timeOut <= 0){
			OnDestroy();
		}
		
		timeOut -= Time.deltaTime;
	}

	/// <summary>
	/// Only the first hit of a flight counts. Colliders tagged "Surtidor" or "Projectile" are
	/// ignored.
	/// </summary>
	public override void OnCollision(Collider collider){
		
		if(state == ARROW_STATE.BOUNCING || state == ARROW_STATE.FIXED)
			return;
		
		if(collider.tag == "Surtidor" || collider.tag == "Projectile")
			return;

		MissionControl.lastBallHitObject = collider.tag;

		MissionControl.UpdateMission(MissionControl.MISSION_TYPE.SHOOT_ARROW_AND_HIT, 1);
		
		//si s'ha colisionat algun esqueleto, arana, zombie, vaca
		bool touchElement = false;
		
		bool obstacleTouched = false;
		
		if(collider.tag == "DESTRUCTIBLE")
		{
			// Expects a DestructibleObstacle component on the collider's own GameObject.
			collider.gameObject.GetComponent<DestructibleObstacle>().Hit();

			rigidbody.constraints = RigidbodyConstraints.None;
			state = ARROW_STATE.FIXED;
			obstacleTouched = true;
		}
		else if(collider.tag == "Skeleton")
		{
			GlobalData.ui.uiGame.updateBitxoCounter();
			// Skeleton is looked up two levels above the collider; the other enemies use the
			// direct parent.
			collider.transform.parent.parent.gameObject.GetComponent<Skeleton>().ChangeState(ESkeletonStates.SKE_DEAD);
			state = ARROW_STATE.BOUNCING;
			rigidbody.constraints = RigidbodyConstraints.None;
			touchElement = true;
		}
		else if(collider.tag == "Spider")
		{
			GlobalData.ui.uiGame.updateBitxoCounter();
			collider.transform.parent.gameObject.GetComponent<Spider>().ChangeState(ESpiderStates.SPIDER_DEAD);
			state = ARROW_STATE.BOUNCING;
			rigidbody.constraints = RigidbodyConstraints.None;
			touchElement = true;
		}
		else if(collider.tag == "Zombie")
		{
			GlobalData.ui.uiGame.updateBitxoCounter();
			collider.transform.parent.gameObject.GetComponent<Zombie>().ChangeState(EZombieStates.Z_DEAD);
			state = ARROW_STATE.BOUNCING;
			rigidbody.constraints = RigidbodyConstraints.None;
			touchElement = true;
		}
		else if(collider.tag == "Cow")
		{
			GlobalData.ui.uiGame.updateBitxoCounter();
			collider.transform.parent.gameObject.GetComponent<CowMuu>().ChangeState(ECowStates.COW_DEAD);
			state = ARROW_STATE.BOUNCING;
			rigidbody.constraints = RigidbodyConstraints.None;
			touchElement = true;
		}
		else if(collider.gameObject.GetComponent<DragonEventCollider>() != null)
		{

			// Passes the shot's position and the collider's isCritical flag to the dragon.
			collider.gameObject.GetComponent<DragonEventCollider>().dragon.Hit(transform.position, collider.gameObject.GetComponent<DragonEventCollider>().isCritical);
			
			rigidbody.constraints = RigidbodyConstraints.None;
			state = ARROW_STATE.FIXED;
			// Offsets are kept in the joint's own frame so the arrow stays stuck to the moving
			// dragon part.
			TRJoint = collider.transform;
			positionOffset = Quaternion.Inverse(collider.transform.rotation) * (transform.position - collider.transform.position);
			rotOffset = Quaternion.Inverse(collider.transform.rotation) * transform.rotation;
		}
		else{
			// Any other collider makes the shot bounce off under physics.
			state = ARROW_STATE.BOUNCING;
			rigidbody.constraints = RigidbodyConstraints.None;

			//si ha colisionat amb qualsevol objecte que no matin, solt el so del rebot
			if(!name.Contains("Bola"))
			{
				audio.PlayOneShot(AudioManager.instance.dClips["Flecha_Rebote"], 0.6f);
			}
		}
		
		// Plain shots stop their particles and hide their trail. A "Bola" shot overrides the state
		// chosen above with frozen FIXED, drops any joint and is removed after 0.3 seconds, so it
		// never bounces or sticks.
		if(!name.Contains("Bola"))
		{
			ps.Stop();
			trail.time = 0;
		}
		else
		{
			fxImpactBola.Clear();
			fxImpactBola.Play();
			
			//amaguem el mesh
			meshBolaGO.SetActive(false);
			
			state = ARROW_STATE.FIXED;
			rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			
			timeOut = 0.3f;
			TRJoint = null;
		}
		
		
		// Only enemy and destructible hits spawn an effect; dragon and other hits spawn none.
		GameObject fx = null;
		if(touchElement)
		{
			fx = Game.Instance.factory.GetObject("HIT Enemy");
		}
		else if(obstacleTouched)
		{
			fx = Game.Instance.factory.GetObject("HIT Obstacle");
		}
		
		if(fx)
		{
			fx.SetActive(true);
			fx.transform.position = transform.position;
			// The effect faces along the player's forward direction, not the shot's.
			fx.transform.rotation = Quaternion.LookRotation(Game.Instance.playerController.transform.forward);
			ParticlesHit ph = fx.GetComponent<ParticlesHit>();
			ph.follow = null;
			for(int i = 0; i < ph.pss.Length; i++)
			{
				ph.pss[i].Clear();
				ph.pss[i].Play();
			}
		}
		
	}
}
