using System.Collections.Generic;

/// <summary>
/// Price table of the store: coins for the items bought with GlobalData.Buy, cups for those bought
/// with GlobalData.BuyWithCups. Real-money and free items cost nothing here.
/// </summary>
public static class ItemCosts {

	public enum ITEM {
		HEADSTART, SHIRT, PLUS5, GOLDEN_BALL, SKIP, SKIP_MISSION,
		COINS1, COINS2, COINS3, COINS4, COINS5,
		DOUBLE_COINS_1, DOUBLE_COINS_2, DOUBLE_COINS_3, DOUBLE_COINS_4,
		TIER1_CUPS, TIER2_CUPS, TIER3_CUPS, TIER4_CUPS, TIER5_CUPS, TIER6_CUPS, MODEL_ALL,
		POWER_SHOOT_LEVEL2, POWER_SHOOT_LEVEL3, POWER_SHOOT_LEVEL4, POWER_SHOOT_LEVEL5,
		POWER_BOOTS_LEVEL2, POWER_BOOTS_LEVEL3, POWER_BOOTS_LEVEL4, POWER_BOOTS_LEVEL5,
		POWER_MAGNET_LEVEL2, POWER_MAGNET_LEVEL3, POWER_MAGNET_LEVEL4, POWER_MAGNET_LEVEL5,
		POWER_X2SCORE_LEVEL2, POWER_X2SCORE_LEVEL3, POWER_X2SCORE_LEVEL4, POWER_X2SCORE_LEVEL5,
		POWER_X2SCOIN_LEVEL2, POWER_X2SCOIN_LEVEL3, POWER_X2SCOIN_LEVEL4, POWER_X2SCOIN_LEVEL5,
		CONNECT_FACEBOOK, INVITE_FRIEND, WATCH_VIDEO
	}

	public static Dictionary<ITEM, int> costs;

	// Coin price of each upgrade level 2..5, the same for every power.
	static readonly int[] upgradeCosts = { 1000, 2500, 6000, 15000 };

	public static void Init() {
		costs = new Dictionary<ITEM, int>();
		foreach (ITEM item in System.Enum.GetValues(typeof(ITEM)))
			costs[item] = 0;

		costs[ITEM.HEADSTART] = 2000;
		costs[ITEM.SHIRT] = 1500;
		costs[ITEM.PLUS5] = 1000;
		costs[ITEM.GOLDEN_BALL] = 3000;
		costs[ITEM.SKIP_MISSION] = 500;

		// Cups exchanged for coin packs and for timed double coins.
		costs[ITEM.COINS1] = 10;
		costs[ITEM.COINS2] = 50;
		costs[ITEM.COINS3] = 150;
		costs[ITEM.COINS4] = 400;
		costs[ITEM.COINS5] = 1200;
		costs[ITEM.DOUBLE_COINS_1] = 10;
		costs[ITEM.DOUBLE_COINS_2] = 25;
		costs[ITEM.DOUBLE_COINS_3] = 45;
		costs[ITEM.DOUBLE_COINS_4] = 80;

		for (int level = 0; level < upgradeCosts.Length; level++) {
			costs[ITEM.POWER_SHOOT_LEVEL2 + level] = upgradeCosts[level];
			costs[ITEM.POWER_BOOTS_LEVEL2 + level] = upgradeCosts[level];
			costs[ITEM.POWER_MAGNET_LEVEL2 + level] = upgradeCosts[level];
			costs[ITEM.POWER_X2SCORE_LEVEL2 + level] = upgradeCosts[level];
			costs[ITEM.POWER_X2SCOIN_LEVEL2 + level] = upgradeCosts[level];
		}
	}
}
