using UnityEngine;

/// <summary>
/// A coin on the track or on the power arrow's flight. It is picked up when the player's coin-grab
/// point (the holder of FXcoinGrab, which follows the arrow during the flight) comes within
/// pickRadius; while the magnet is on, coins within magnetRadius fly to that point. A picked coin
/// goes back to the factory.
/// </summary>
public class CoinController : BaseObstacle {

	public float pickRadius = 2.0f;
	public float magnetRadius = 15.0f;
	public float magnetSpeed = 30.0f;
	public float spinSpeed = 180.0f;
	public CoinsGenerator.TYPE type;

	float rotateAt = -1f;

	public void reset() {
		rotateAt = -1f;
		transform.rotation = Quaternion.identity;
	}

	/// <summary>
	/// The coin starts spinning after delay seconds.
	/// </summary>
	public void startRotatingIn(float delay) {
		rotateAt = Time.time + delay;
	}

	public void SetType(CoinsGenerator.TYPE t) {
		type = t;
	}

	public void setPosition(Vector3 position) {
		transform.position = position;
	}

	protected override void OnUpdate() {
		base.OnUpdate();
		if (!gameObject.activeSelf)
			return;

		if (rotateAt >= 0f && Time.time >= rotateAt)
			transform.Rotate(0f, spinSpeed * Time.deltaTime, 0f, Space.World);

		PlayerStateController player = Game.Instance.playerController;
		if (player.powerController.Powers == null)
			return;
		Vector3 grab = player.FXcoinGrab[0].transform.parent.position;
		Vector3 delta = grab - transform.position;

		if (player.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_MAGNET)].IsActive && delta.magnitude < magnetRadius)
			transform.position += delta.normalized * Mathf.Min(magnetSpeed * Time.deltaTime, delta.magnitude);

		if ((grab - transform.position).magnitude < pickRadius)
			PickUp(player);
	}

	void PickUp(PlayerStateController player) {
		int amount = player.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_X2COINS)].IsActive ? 2 : 1;
		GlobalData.coins += amount * GlobalData.doubleCoinsMult;
		AudioManager.instance.PlayCoin(false);
		foreach (ParticleSystem ps in player.FXcoinGrab)
			ps.Play();
		gameObject.SetActive(false);
	}
}
