/*
 * Calls the game's statics directly on the game booted in this process; the "booted" collection
 * makes xUnit run these tests one at a time, not in parallel. Each test resets what it touches.
 * FreshMissions clears every key before setting the mission level, and the language and culture
 * tests put the previous setting back.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on, run on the booted game: missions, prices, the prefs round trip,
/// number formats, the skip price bands and the pieces read under a decimal-comma locale.
/// </summary>
[Collection("booted")]
public class RulesTests {

	static void FreshMissions(int level) {
		// Clearing first means MISSION_LEVEL is the only key stored when Init reads the keys and
		// builds activeMissions.
		Keys.DeleteAll();
		Keys.SetInt("MISSION_LEVEL", level);
		MissionControl.Init();
	}

	[Fact]
	public void MissionProgressCountsItsTypeWithinOneRunOrInTotal() {
		FreshMissions(1);
		MissionControl.Mission jumps = MissionControl.activeMissions[0];
		MissionControl.Mission arrows = MissionControl.activeMissions[2];
		Assert.Equal(MissionControl.MISSION_TYPE.JUMP, jumps.type);
		Assert.True(jumps.oneRun);
		// At level 1, slot 0 counts jumps within one run and slot 2 counts arrows in total.
		Assert.False(arrows.oneRun);

		MissionControl.UpdateMission(MissionControl.MISSION_TYPE.JUMP, 3);
		MissionControl.UpdateMission(MissionControl.MISSION_TYPE.SHOOT_ARROW, 4);
		// TACKLE is neither checked mission's type, so neither count moves.
		MissionControl.UpdateMission(MissionControl.MISSION_TYPE.TACKLE, 9);
		Assert.Equal(3, jumps.current);
		Assert.Equal(4, arrows.current);

		MissionControl.RunEnded();
		Assert.Equal(0, jumps.current);
		// RunEnded resets one-run progress, 3 to 0, but keeps total progress at 4.
		Assert.Equal(4, arrows.current);

		MissionControl.UpdateMission(MissionControl.MISSION_TYPE.JUMP, 7);
		Assert.True(jumps.completed);
		// Seven jumps overshoot the target, yet current stops at number, and completed survives
		// the next RunEnded.
		Assert.Equal(jumps.number, jumps.current);
		MissionControl.RunEnded();
		Assert.True(jumps.completed);
	}

	[Fact]
	public void AllThreeCompletedLevelsUpWithItsCupsAndIsSaved() {
		FreshMissions(1);
		int cups = GlobalData.totalCups;
		MissionControl.SetCompleted(0);
		MissionControl.SetCompleted(1);
		MissionControl.CheckLevelUp();
		// Two of the three done is not enough to level up.
		Assert.Equal(1, MissionControl.missionLevel);

		MissionControl.SetCompleted(2);
		MissionControl.CheckLevelUp();
		Assert.Equal(2, MissionControl.missionLevel);
		Assert.Equal(cups + GlobalData.GetNumberCupsRewardForMission(1), GlobalData.totalCups);
		// The level-1 cup reward is added, and the new level's missions all start undone.
		Assert.All(MissionControl.activeMissions, m => Assert.False(m.completed));

		MissionControl.Init();
		// A second Init rereads the keys, showing that the level up was saved.
		Assert.Equal(2, MissionControl.missionLevel);
		Assert.Equal(MissionControl.MISSION_TYPE.TACKLE, MissionControl.activeMissions[0].type);
	}

	[Fact]
	public void BuyChargesCoinsAndBuyWithCupsChargesCups() {
		ItemCosts.Init();
		GlobalData.totalCoins = ItemCosts.costs[ItemCosts.ITEM.SHIRT] + 10;
		Assert.True(GlobalData.Buy(ItemCosts.ITEM.SHIRT));
		Assert.Equal(10, GlobalData.totalCoins);
		Assert.Equal(10, Keys.GetInt("TOTAL_COINS", -1));
		// With only 10 coins left the second shirt is refused, and nothing is charged.
		Assert.False(GlobalData.Buy(ItemCosts.ITEM.SHIRT));
		Assert.Equal(10, GlobalData.totalCoins);

		GlobalData.totalCups = ItemCosts.costs[ItemCosts.ITEM.COINS1];
		// Cups equal to the cost are spent down to exactly 0, after which the boost is refused.
		Assert.True(GlobalData.BuyWithCups(ItemCosts.ITEM.COINS1));
		Assert.Equal(0, GlobalData.totalCups);
		Assert.False(GlobalData.BuyWithCups(ItemCosts.ITEM.DOUBLE_COINS_1));
		Assert.Equal(0, GlobalData.totalCups);
	}

	[Fact]
	public void SerializedPrefsParseBackThroughTheEncryptedStore() {
		Keys.DeleteAll();
		Keys.SetInt("TOTAL_COINS", 5);
		Keys.SetFloat("DOUBLE_COINS_TIME", 1.5f);
		Keys.SetString("DID_SAVE_ME", "yes");
		string serial = Keys.SerializePrefs();
		Assert.Contains("TOTAL_COINS|5|0", serial);

		Keys.DeleteAll();
		Assert.Equal(0, Keys.GetInt("TOTAL_COINS", 0));
		Keys.ParsePrefs(serial, false);
		Assert.Equal(5, Keys.GetInt("TOTAL_COINS", 0));
		Assert.Equal(1.5f, Keys.GetFloat("DOUBLE_COINS_TIME", 0f));
		Assert.Equal("yes", Keys.GetString("DID_SAVE_ME", ""));
		// Parsing also refreshes GlobalData.totalCoins, not only the stored key.
		Assert.Equal(5, GlobalData.totalCoins);
	}

	[Theory]
	[InlineData(SystemLanguage.English, "en", "1,234,567", "-1,234")]
	[InlineData(SystemLanguage.Spanish, "es", "1.234.567", "-1.234")]
	[InlineData(SystemLanguage.Catalan, "es", "1.234.567", "-1.234")]
	public void NumbersAreGroupedAsTheLanguageDoes(SystemLanguage language, string locale, string million, string negative) {
		SystemLanguage before = Application.systemLanguage;
		Application.systemLanguage = language;
		LocaleManager.loadCurrentLocale();
		// The language is changed only around the reload, so the locale it picks stays while the
		// real language returns; Catalan also maps to "es".
		Application.systemLanguage = before;
		Assert.Equal(locale, LocaleManager.current_locale);
		Assert.Equal(million, LocaleManager.formatNumber(1234567));
		Assert.Equal(negative, LocaleManager.formatNumber(-1234));
		Assert.Equal("999", LocaleManager.formatNumber(999));
		// Reloading under the real language hands later tests the original locale.
		LocaleManager.loadCurrentLocale();
	}

	[Theory]
	[InlineData(1, 0, 300)]
	[InlineData(4, 1, 600)]
	[InlineData(4, 3, 900)]
	[InlineData(5, 0, 600)]
	[InlineData(14, 2, 5000)]
	[InlineData(25, 1, 6000)]
	[InlineData(39, 0, 15000)]
	[InlineData(40, 2, 35000)]
	public void SkipPriceFollowsTheLevelBandAndTheMissionsDone(int level, int done, int price) {
		FreshMissions(level);
		for (int i = 0; i < done; i++)
			MissionControl.activeMissions[i].completed = true;
		// The rows trace the bands: level 4 costs 600 with one mission done and 900 with three,
		// while level 5 with none done is back at 600.
		Assert.Equal(price, GlobalData.GetSkipCost(level));
	}

	[Fact]
	public void PiecesReadTheSameWhereTheDecimalSeparatorIsAComma() {
		CultureInfo before = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("es-ES");
		// Clearing dBlocs makes the pieces load again instead of reusing the cached set.
		BlocsData.dBlocs = null;
		BlocsData.instance.LoadWithCoroutine();
		for (int i = 0; i < 600 && !BlocsData.loaded; i++)
			Program.Step(1);
		// The culture is es-ES only while the pieces load, up to 600 frames, since that is when
		// their numbers are read.
		CultureInfo.CurrentCulture = before;
		BlocData.TriggerTutorial prompt = BlocsData.dBlocs["Bloc_Tutorial"].listSubBlocs.SelectMany(p => p.obstacles).OfType<BlocData.TriggerTutorial>().First();
		Assert.Equal(2f, prompt.timeHideInfo);
	}
}
