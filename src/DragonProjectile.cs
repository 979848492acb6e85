/*
 * Moves a dragon shot with the player's motion plus its own forward speed, and freezes the player
 * when a ray ahead hits them. It deactivates on timeout or on touching anything except the player,
 * its parent, projectiles or arrows. It never calls the base OnUpdate, so it is not removed for
 * being behind the player.
 */
using UnityEngine;

public class DragonProjectile : BaseProjectile {
	
	public Quaternion dir;
	
	public override void OnUpdate(){
		// Adding the player's forward velocity makes the shot keep pace with the running player.
		Vector3 delta = Game.Instance.playerController.transform.forward * Game.Instance.playerController.speed + transform.forward * speed;
		delta *= Time.deltaTime;
		
		Vector3 dPlayer = Game.Instance.playerController.velForward * Time.deltaTime;
		
		float dist = delta.magnitude + dPlayer.magnitude; 
		RaycastHit hit;
		// The ray spans this step plus the player's own step, so a player running into the shot is
		// caught. The shot keeps flying after freezing them.
		if(Game.Instance.playerController.currentStateEnum != EPlayerState.PS_FAILFRONT && Game.Instance.playerController.currentStateEnum != EPlayerState.PS_BURN_DEATH && Game.Instance.playerController.currentStateEnum != EPlayerState.PS_DEAD && dist >= 0.01f && Physics.Raycast(transform.position, transform.forward, out hit, dist) && hit.collider != null && hit.collider.tag == "Player" && hit.distance <= dist)
		{
			if(Game.Instance.playerController.currentStateEnum != EPlayerState.PS_FREEZE){
				Game.Instance.playerController.ChangeState(EPlayerState.PS_FREEZE);
			}
		}

		transform.position += delta;
		
		transform.Rotate(0,0,90 * Time.deltaTime, Space.Self);
		
		timeOut -= Time.deltaTime;
		if(timeOut <= 0)
			OnDestroy();
	
	}
	
	public override void OnCreate(){
	}
	
	public override void OnDestroy(){
		gameObject.SetActive(false);
	}
	
	public override void OnCollision(Collider collider){
		if(collider.tag != "Player" && collider.gameObject != parent && collider.tag != "Projectile" && collider.tag != "ARROW")
		{
			OnDestroy();
		}
	}
}
