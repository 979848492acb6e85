/*
 * Base for projectiles. LateUpdate drives the virtual OnUpdate every frame. Collision enter and
 * stay both reach OnCollision on every frame of contact, except for ArrowProjectile. The default
 * OnUpdate removes the projectile once it falls behind the player.
 */
using UnityEngine;



[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Rigidbody))]
public class BaseProjectile : MonoBehaviour
{
	protected float timeOut;
	protected float speed  = 3;
	protected GameObject parent;
	public Vector3 rotationOffset;
	
	public GameObject Parent {
		set {
			this.parent = value;
		}
	}
	
	void LateUpdate(){
		OnUpdate();
	}
	
	public void SetSpeed(float _speed){
		speed = _speed;
	}
	
	public void SetTimeOut(float _timeout)
	{
		timeOut = _timeout;
	}
	
	public virtual void OnUpdate(){
		// The reference point is 10 units behind the player, flattened to the ground plane. An
		// angle under 90 degrees means the projectile lies behind that point.
		Vector3 delta = Game.Instance.playerController.transform.position - Game.Instance.playerController.transform.forward*10 - transform.position;
		delta.y = 0;
		
		float angle = Vector3.Angle(Game.Instance.playerController.transform.forward, delta);
		
		if(Mathf.Abs(angle) < 90){
			OnDestroy();
		}
	}
	public virtual void OnCreate() {
	}
	public virtual void OnDestroy() {
	}
	public virtual void OnCollision(Collider collision) {
	}
	
	void OnCollisionEnter(Collision collision) {
		OnCollisionStay(collision);
	}
	
	void OnCollisionStay(Collision collisionInfo) {
		if(GetType() == typeof(ArrowProjectile))
			return;
		
		OnCollision(collisionInfo.collider);
	}
}
