using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Biome progression of the track. Blocs are named after their biome ("NIEVE_2"); the track runs
/// blocsPerBiome blocs of each biome in the order PRADERA, SETAS, NIEVE, LAVA, each entered through
/// its portal bloc ("SETAS_Portal"), then the boss: FINAL_Portal, FINAL_Boss and FINAL blocs until
/// the dragon dies, after which the next lap (numVolta) starts again at PRADERA_Portal. Blocs with
/// "_Cave" in the name are indoors.
/// </summary>
public class Biomes : MonoBehaviour {

	public enum biomeType { NONE, PRADERA, SETAS, NIEVE, LAVA, FINAL }

	public static Biomes instance;

	public float incPlayerSpeedPerBioma = 1.0f;
	public float[] incPlayerSpeedPerVolta = { 0.0f, 2.0f, 2.0f, 1.0f };
	public float maxPlayerSpeed = 30.0f;
	public int blocsPerBiome = 6;

	public static int numVolta = 1;

	// The biome the track starts in, the biome being generated ahead of the player, how many of
	// its blocs were handed out, and the boss's state.
	static biomeType startBiome = biomeType.PRADERA;
	static biomeType generating = biomeType.PRADERA;
	static int blocsGiven = 0;
	static bool bossGiven = false;
	static bool bossAlive = false;
	static string startBloc = null;

	/// <summary>
	/// True while the player is in the boss biome and the dragon is alive; no score is earned then.
	/// </summary>
	public static bool isBossMode {
		get { return bossAlive && getBiomeActual() == biomeType.FINAL; }
	}

	void Awake() {
		instance = this;
	}

	/// <summary>
	/// The biome of the piece the player is on; before the first piece is passed, the biome the
	/// track starts in.
	/// </summary>
	public static biomeType getBiomeActual() {
		if (Game.Instance != null && Game.Instance.worldGenerator != null && Game.Instance.worldGenerator.currentSubBloc != null)
			return getBiomeActual(Game.Instance.worldGenerator.currentSubBloc.blocName);
		return startBiome;
	}

	/// <summary>
	/// The biome named by the bloc's prefix; the tutorial bloc is in the meadow.
	/// </summary>
	public static biomeType getBiomeActual(string blocName) {
		foreach (biomeType b in System.Enum.GetValues(typeof(biomeType))) {
			if (b != biomeType.NONE && blocName.StartsWith(b.ToString() + "_"))
				return b;
		}
		return biomeType.PRADERA;
	}

	public static bool isExterior(string blocName) {
		return !blocName.Contains("_Cave");
	}

	public static BlocData getBloc() {
		if (startBloc != null) {
			BlocData start = BlocsData.dBlocs[startBloc];
			startBloc = null;
			return start;
		}
		if (generating == biomeType.FINAL) {
			if (!bossGiven) {
				bossGiven = true;
				bossAlive = true;
				return BlocsData.dBlocs["FINAL_Boss"];
			}
			if (!bossAlive)
				return EnterBiome(biomeType.PRADERA);
		}
		else if (blocsGiven >= instance.blocsPerBiome) {
			return EnterBiome(generating + 1);
		}
		blocsGiven++;

		List<string> names = new List<string>();
		foreach (string name in BlocsData.dBlocs.Keys) {
			if (name.StartsWith(generating + "_") && !name.EndsWith("_Portal") && !name.EndsWith("_Boss"))
				names.Add(name);
		}
		return BlocsData.dBlocs[names[Random.Range(0, names.Count)]];
	}

	static BlocData EnterBiome(biomeType biome) {
		generating = biome;
		blocsGiven = 0;
		bossGiven = false;
		return BlocsData.dBlocs[biome + "_Portal"];
	}

	/// <summary>
	/// The dragon is dead: once the boss blocs already built are run, the next lap begins.
	/// </summary>
	public static void endBossMode() {
		bossAlive = false;
		numVolta++;
	}

	public static void reset() {
		startBiome = biomeType.PRADERA;
		generating = biomeType.PRADERA;
		blocsGiven = 0;
		bossGiven = false;
		bossAlive = false;
		startBloc = null;
		numVolta = 1;
	}

	/// <summary>
	/// The next track starts at this bloc and carries on in its biome; a boss fight still going on
	/// starts again at the boss's bloc.
	/// </summary>
	public static void setBlocToStart(string blocName) {
		startBiome = getBiomeActual(blocName);
		generating = startBiome;
		blocsGiven = 0;
		if (generating == biomeType.FINAL && bossAlive)
			bossGiven = false;
		else
			startBloc = blocName;
	}
}
