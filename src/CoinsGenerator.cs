using UnityEngine;

/// <summary>
/// Lays a row of coins taken from the factory: a straight line along the track, or an arc over a
/// jump that peaks at arcHeight in the middle.
/// </summary>
public class CoinsGenerator : BaseObstacle {

	public enum TYPE { STRAIGHT, JUMP_HALF_PIPE }

	public float arcHeight = 3.0f;

	/// <summary>
	/// iNCoinsJump coins fSeparationStraight apart, centred on centerPosition (relative to this
	/// generator, in its facing) and raised by fYOffsetGeneral.
	/// </summary>
	public void InitCoinsGen(BlocData.CoinsGeneratorData data) {
		TYPE type = (TYPE)data.iType;
		float half = (data.iNCoinsJump - 1) * 0.5f * data.fSeparationStraight;
		for (int i = 0; i < data.iNCoinsJump; i++) {
			float along = i * data.fSeparationStraight - half;
			float height = data.fYOffsetGeneral;
			if (type == TYPE.JUMP_HALF_PIPE && half > 0f)
				height += arcHeight * (1f - (along / half) * (along / half));

			GameObject coin = Game.Instance.factory.GetObject("Coin");
			coin.SetActive(true);
			CoinController controller = coin.GetComponent<CoinController>();
			controller.reset();
			controller.SetType(type);
			controller.setPosition(transform.position + transform.rotation * (data.centerPosition + new Vector3(0f, height, along)));
		}
	}
}
