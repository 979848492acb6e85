/*
 * Biome portal trigger: when the player enters, it plays the portal sound, switches ambience to
 * the current biome, raises player speed by the per-biome increment, plus a per-lap increment in
 * PRADERA, caps it at maxPlayerSpeed and plays the biome's voice line.
 */
using UnityEngine;

public class PortalTrigger : MonoBehaviour {
	
	void OnTriggerEnter(Collider other) {
		if (other.tag != "Player") {
			return;
		}
		if (audio != null) {
			audio.PlayDelayed(0.1f);
		}

		OnTriggerStay(other);

		float incremento = Biomes.instance.incPlayerSpeedPerBioma;

		Biomes.biomeType biome = Biomes.getBiomeActual ();
		if (biome == Biomes.biomeType.PRADERA) {
			// The per-lap index is numVolta - 1, clamped to the last entry, so laps beyond the
			// table reuse its final value.
			int pos = Biomes.numVolta - 1;
			if (pos > Biomes.instance.incPlayerSpeedPerVolta.Length - 1) {
				pos = Biomes.instance.incPlayerSpeedPerVolta.Length - 1;
			}
			incremento += Biomes.instance.incPlayerSpeedPerVolta [pos];
		}

		Debug.Log ("Changing : " + Game.Instance.playerController.speed + " // Incremeneting : " + incremento);
		Game.Instance.playerController.speed += incremento;
		if (Game.Instance.playerController.speed > Biomes.instance.maxPlayerSpeed) {
			Game.Instance.playerController.speed = Biomes.instance.maxPlayerSpeed;
		}
		AudioManager.instance.PlayBiomeVoice (biome);
	}

	void OnTriggerStay (Collider other) {
		if (other.tag == "Player") {

			Game.Instance.ambientController.ChangeAmbientation(Biomes.getBiomeActual());

		}
	}
}
