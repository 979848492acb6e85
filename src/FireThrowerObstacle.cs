/*
 * Obstacle that fires pooled projectiles from trStartProjectile at fireRate shots per second, once
 * Begin has been called, and keeps them in a list until they deactivate. Init must run before any
 * update because it creates the lists and disarms the launcher. Release only forgets the tracked
 * projectiles and does not deactivate them.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireThrowerObstacle : BaseObstacle {
	public Transform trStartProjectile;
	public string fireballName = string.Empty;
	public float speed = 1f;
	public float fireRate = 1f;
	public float projectileTimeout = 10f;
	List<BaseProjectile> projectiles;
	List<BaseProjectile> toDeleteProjecticles;
	bool active = false;
	public AudioClip clip;

	public AudioSource audioSource;

	float lastThrow = 0f;
	float throwInterval = 0f;

	public override void Begin() {
		active = true;
	}

	public override void Init() {
		projectiles = new List<BaseProjectile>();
		toDeleteProjecticles = new List<BaseProjectile>();
		active = false;
		// This lies far in the past, so the first OnUpdate after Begin fires at once.
		lastThrow = -200f;
	}

	protected override void OnUpdate() {
		if(!active) return;

		// Recomputed every frame, so changes to fireRate apply at once. For example, a fireRate of
		// 2 gives a shot every 0.5 s.
		throwInterval = 1f / fireRate;

		if(Time.time - lastThrow >= throwInterval) {
			GameObject projectileObj = Game.Instance.factory.GetObject(fireballName);
			projectileObj.SetActive(true);
			BaseProjectile projectile = projectileObj.GetComponent<BaseProjectile>();
			projectileObj.transform.position = trStartProjectile.position;
			projectileObj.transform.rotation = trStartProjectile.rotation * Quaternion.Euler(projectile.rotationOffset);
			projectile.SetSpeed(speed);
			projectile.SetTimeOut(projectileTimeout);
			projectile.Parent = gameObject;
			projectile.OnCreate();
			
			projectiles.Add(projectile);

			if(audioSource!=null && clip!=null)audioSource.PlayOneShot(clip);

			lastThrow = Time.time;
		}

		// Projectiles that are no longer active, whoever turned them off, are dropped from
		// tracking.
		toDeleteProjecticles.Clear();
		for(int i=0; i<projectiles.Count; i++) {
			if(projectiles[i].gameObject.activeSelf) continue;

			toDeleteProjecticles.Add(projectiles[i]);
		}

		projectiles.RemoveAll(item => toDeleteProjecticles.Contains(item));

		base.OnUpdate();
	}

	public override void Release() {
		projectiles.Clear();
		base.Release();
	}
}
