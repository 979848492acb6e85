/*
 * Fire shot that flies along its local right axis. It burns the player when a ray ahead hits them
 * and bursts on touching scenery. Either way it enters an effect phase (fxIsOn): models are
 * hidden, the collider is disabled, particles play, and it deactivates after 1.5 seconds. OnCreate
 * undoes that phase for reuse, because OnDestroy only deactivates the GameObject.
 */
using UnityEngine;

public class FireProjecticle : BaseProjectile {

	public GameObject fxCollision;
	public GameObject[] model;
	private float timeToDestroy;
	private bool fxIsOn = false;

	public override void OnUpdate(){

		if(!this.fxIsOn)
		{
			// Steps speed units per second along transform.right, the flight direction returned by
			// GetFixedForward.
			Vector3 delta = this.GetFixedForward() * speed * Time.deltaTime;
			
			Vector3 dPlayer = Game.Instance.playerController.velForward * Time.deltaTime;
			
			float dist = delta.magnitude + dPlayer.magnitude; 
			RaycastHit hit;

			// The ray covers this step plus the player's forward step under npcprojeMask. A hit
			// burns the player unless they are already failing, burning or dead.
			if(Game.Instance.playerController.currentStateEnum != EPlayerState.PS_FAILFRONT &&  Game.Instance.playerController.currentStateEnum != EPlayerState.PS_BURN_DEATH && Game.Instance.playerController.currentStateEnum != EPlayerState.PS_DEAD && dist >= 0.01f && Physics.Raycast(this.transform.position, this.GetFixedForward(), out hit, dist, Game.Instance.npcprojeMask) && hit.collider != null && hit.collider.tag == "Player" && hit.distance <= dist)
			{
				Game.Instance.playerController.ChangeState(EPlayerState.PS_BURN_DEATH);

				if(this.fxCollision)
				{
					this.fxCollision.SetActive(true);
					ParticleSystem[] pss = this.fxCollision.GetComponentsInChildren<ParticleSystem>();
					if(pss != null)
					{
						for(int i = 0; i < pss.Length; i++)
						{
							pss[i].Clear();
							pss[i].Play();
						}
					}
				}

				for(int j = 0; j < model.Length; j++)
				{
					model[j].SetActive(false);
				}

				this.collider.enabled = false;

				this.fxIsOn = true;

				this.timeToDestroy = 1.5f;

				// Returning skips the base behind-player check for this frame.
				return;
			}
			
			transform.position += delta;
			
			// Spinning about local X leaves the right axis, and so the flight direction,
			// unchanged.
			transform.Rotate(90 * Time.deltaTime, 0, 0, Space.Self);
			
			timeOut -= Time.deltaTime;
			if(this.timeOut <= 0){
				this.OnDestroy();
			}
		}
		else
		{
			//esperem que acabin les particules
			if(this.fxCollision)
			{
				this.timeToDestroy -= Time.deltaTime;
				if(this.timeToDestroy <= 0)
				{
					this.OnDestroy();
				}
			}
			else
			{
				// Without an effect object there is nothing to wait for.
				this.OnDestroy();
			}
		}

		// In both phases the shot is also removed once it is behind the player.
		base.OnUpdate();
	}
	
	public Vector3 GetFixedForward()
	{
		return this.transform.right;
	}

	public override void OnCreate(){
		this.fxIsOn = false;

		if(this.fxCollision)
		{
			this.fxCollision.SetActive(false);
		}

		for(int i = 0; i < this.model.Length; i++)
		{
			model[i].SetActive(true);
		}

		this.collider.enabled = true;
	}
	
	public override void OnDestroy(){
		gameObject.SetActive(false);
	}
	
	public override void OnCollision(Collider collider){
		if(this.fxIsOn)
		{
			return;
		}
		// The player is never handled here; player hits come only from the raycast.
		if(collider.tag != "Player" && collider.gameObject != parent && collider.tag != "Projectile" && collider.tag != "ARROW")
		{
			if(this.fxCollision)
			{
				this.fxCollision.SetActive(true);
				ParticleSystem[] pss = this.fxCollision.GetComponentsInChildren<ParticleSystem>();
				if(pss != null)
				{
					for(int i = 0; i < pss.Length; i++)
					{
						pss[i].Clear();
						pss[i].Play();
					}
				}
			}
			
			for(int i = 0; i < this.model.Length; i++)
			{
				model[i].SetActive(false);
			}
			
			
			// Disabling the collider stops further collision callbacks during the effect phase.
			this.collider.enabled = false;

			this.fxIsOn = true;

			this.timeToDestroy = 1.5f;
		}
	}
}
