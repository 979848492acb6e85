using UnityEngine;

/// <summary>
/// Three active missions per mission level, taken from the mission table. Events count towards the
/// missions of their type, within one run or in total as each mission says; when all three are
/// completed the level goes up. Level and progress are saved through Keys.
/// </summary>
public static class MissionControl {

	// The numbers name the locale keys MISSION_<n>_run and MISSION_<n>_total.
	public enum MISSION_TYPE {
		SCORE, JUMP, TACKLE, MISTAKE, SHOOT_ARROW, SHOOT_ARROW_AND_HIT, PASS_FENCE, JUMP_UP_SPIDER,
		PASS_SKELETON, GRAB_POWER, GRAB_MAGNET, GRAB_SHOOT, GRAB_2XCOINS, GRAB_2XSCORE, GRAB_BOOTS,
		GRAB_MYSTERY_CUBE, USE_TSHIRT, USE_TSHIRT_WITHOUT_DIE, USE_PLUS5MULT, USE_INITIALSHOOT,
		SPEND_COINS, BUY, TIME_NO_COINS_INITIAL, DEFEAT_DRAGON
	}

	public class Mission {
		public MISSION_TYPE type;
		public bool oneRun;
		public int number;
		public int current;
		// A locale key with extra text, or " " for none.
		public string aux = " ";
		public bool completed;
	}

	/// <summary>
	/// One row per level: three missions written as type, 1 for one run or 0 for total, and the
	/// number to reach. Past the last row the table starts again with the numbers doubled on each
	/// pass.
	/// </summary>
	static readonly int[][] table = {
		new int[] { (int)MISSION_TYPE.JUMP, 1, 5,  (int)MISSION_TYPE.SCORE, 1, 500,  (int)MISSION_TYPE.SHOOT_ARROW, 0, 10 },
		new int[] { (int)MISSION_TYPE.TACKLE, 1, 5,  (int)MISSION_TYPE.GRAB_POWER, 0, 3,  (int)MISSION_TYPE.PASS_FENCE, 0, 5 },
		new int[] { (int)MISSION_TYPE.SHOOT_ARROW_AND_HIT, 1, 3,  (int)MISSION_TYPE.SCORE, 1, 1500,  (int)MISSION_TYPE.USE_TSHIRT, 0, 1 },
		new int[] { (int)MISSION_TYPE.JUMP_UP_SPIDER, 0, 3,  (int)MISSION_TYPE.GRAB_MAGNET, 0, 2,  (int)MISSION_TYPE.MISTAKE, 1, 2 },
		new int[] { (int)MISSION_TYPE.PASS_SKELETON, 0, 3,  (int)MISSION_TYPE.GRAB_2XCOINS, 0, 2,  (int)MISSION_TYPE.SPEND_COINS, 0, 2000 },
		new int[] { (int)MISSION_TYPE.TIME_NO_COINS_INITIAL, 1, 20,  (int)MISSION_TYPE.GRAB_2XSCORE, 0, 2,  (int)MISSION_TYPE.USE_PLUS5MULT, 0, 1 },
		new int[] { (int)MISSION_TYPE.GRAB_BOOTS, 0, 3,  (int)MISSION_TYPE.USE_INITIALSHOOT, 0, 1,  (int)MISSION_TYPE.SCORE, 1, 3000 },
		new int[] { (int)MISSION_TYPE.GRAB_SHOOT, 0, 2,  (int)MISSION_TYPE.USE_TSHIRT_WITHOUT_DIE, 0, 1,  (int)MISSION_TYPE.BUY, 0, 1 },
		new int[] { (int)MISSION_TYPE.GRAB_MYSTERY_CUBE, 0, 1,  (int)MISSION_TYPE.DEFEAT_DRAGON, 0, 1,  (int)MISSION_TYPE.SHOOT_ARROW_AND_HIT, 1, 10 },
	};

	public static Mission[] activeMissions;
	public static int missionLevel = 1;

	// Per-run bookkeeping kept here by the player and the arrows.
	public static float timeNoCoins;
	public static int timeNoCoinsInt;
	public static GameObject lastFenceObject;
	public static GameObject lastRivalObject;
	public static string lastBallHitObject;

	public static void Init() {
		missionLevel = Keys.GetInt("MISSION_LEVEL", 1);
		LoadMissions();
		for (int i = 0; i < activeMissions.Length; i++) {
			activeMissions[i].current = Keys.GetInt("MISSION_" + i + "_CURRENT", 0);
			activeMissions[i].completed = Keys.GetInt("MISSION_" + i + "_DONE", 0) == 1;
		}
	}

	static void LoadMissions() {
		int[] row = table[(missionLevel - 1) % table.Length];
		int factor = 1 << ((missionLevel - 1) / table.Length);
		activeMissions = new Mission[3];
		for (int i = 0; i < 3; i++) {
			Mission m = new Mission();
			m.type = (MISSION_TYPE)row[i * 3];
			m.oneRun = row[i * 3 + 1] == 1;
			m.number = row[i * 3 + 2] * factor;
			activeMissions[i] = m;
		}
	}

	public static void UpdateMission(MISSION_TYPE type, int amount) {
		foreach (Mission m in activeMissions) {
			if (m.type != type || m.completed)
				continue;
			m.current += amount;
			if (m.current >= m.number) {
				m.current = m.number;
				m.completed = true;
				Save();
			}
		}
	}

	public static void SetCompleted(int index) {
		activeMissions[index].current = activeMissions[index].number;
		activeMissions[index].completed = true;
		Save();
	}

	/// <summary>
	/// With the three missions completed the next level's missions come in, and its cup reward is
	/// awarded.
	/// </summary>
	public static void CheckLevelUp() {
		foreach (Mission m in activeMissions) {
			if (!m.completed)
				return;
		}
		GlobalData.AwardCups(GlobalData.GetNumberCupsRewardForMission(missionLevel));
		missionLevel++;
		LoadMissions();
		Save();
	}

	/// <summary>
	/// Called when a run ends and when a new one starts: one-run missions left unfinished start
	/// again from zero, and the level goes up if the three are done.
	/// </summary>
	public static void RunEnded() {
		timeNoCoins = 0f;
		timeNoCoinsInt = 0;
		lastFenceObject = null;
		lastRivalObject = null;
		lastBallHitObject = null;
		foreach (Mission m in activeMissions) {
			if (m.oneRun && !m.completed)
				m.current = 0;
		}
		CheckLevelUp();
		Save();
	}

	static void Save() {
		Keys.SetInt("MISSION_LEVEL", missionLevel);
		for (int i = 0; i < activeMissions.Length; i++) {
			Keys.SetInt("MISSION_" + i + "_CURRENT", activeMissions[i].current);
			Keys.SetInt("MISSION_" + i + "_DONE", activeMissions[i].completed ? 1 : 0);
		}
	}
}
