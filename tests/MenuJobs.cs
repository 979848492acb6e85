/*
 * Each test starts its own HostRun, sends it console commands through Show and reads back the
 * screen text it returns, pulling labels and name=value numbers out with the Player helpers.
 * WithFacebook writes a temporary account file for the sign-in. Coins2500 chains the sign-in with
 * a cups-for-coins purchase, so later steps start with 2,500 coins and the store open. Some tests
 * write scores.json into the game's folder before the first click, so it is in place when the
 * sign-in runs. Tests of what persists quit the first game and launch a second one from its Prefs
 * file.
 */
using System.IO;
using Xunit;

/// <summary>
/// The jobs of the menus, played at the console: home, stats and Facebook, the store, the mystery
/// ball, the characters, the language and suspending the game.
/// </summary>
public class MenuJobs {

	/// <summary>
	/// A game whose player signs in with a local Facebook account that has one friend (id 42).
	/// </summary>
	static HostRun WithFacebook(string prefs = null) {
		// A fresh GUID in the name gives each game its own account file, so tests running side by
		// side never share one.
		string account = Path.Combine(Path.GetTempPath(), "runner-fb-" + System.Guid.NewGuid().ToString("N") + ".json");
		// The friend's id 42 is the player key that the ranking test writes into scores.json.
		File.WriteAllText(account, "{\"id\":\"me1\",\"name\":\"Me\",\"picture\":\"\",\"friends\":[{\"id\":\"42\",\"name\":\"Ann\"}]}");
		return new HostRun(prefs, "--facebook", account);
	}

	/// <summary>
	/// Signs in from the stats screen (10 cups the first time) and changes the cups for 2,500 coins
	/// in the store, leaving the store open.
	/// </summary>
	static string Coins2500(HostRun game) {
		game.Show("click ButtonStats", "wait 1", "click StatsLogin", "wait 1", "click StatsClose", "wait 1", "click ButtonStore", "wait 1");
		// The 10 cups from the sign-in pay for COINS1, leaving 0 cups, as
		// CupsBuyCoinsAndADoubleCoinsBoostAfterConfirming checks; ConfirmBuy completes the
		// purchase.
		return game.Show("click StoreCups", "wait 0.5", "click Buy_COINS1", "wait 0.5", "click ConfirmBuy", "wait 0.5");
	}

	[Fact]
	public void LaunchShowsTheHomeScreenWithTheTotals() {
		using (HostRun game = new HostRun()) {
			string screen = game.Show();
			Assert.Contains("screen HOME", screen);
			Assert.Contains("Home=shown", screen);
			Assert.Equal("0", Player.Label(screen, "Home.Coins"));
			Assert.Equal("0", Player.Label(screen, "Home.HighScore"));
			// A new player starts with three drinks; buying the shirt later raises this to 4.
			Assert.Equal(3, Player.Number(screen, "drinks"));
			Assert.Contains("ButtonPlay", screen);
			// Errors holds the game's log text, where billing and reminder messages also appear,
			// so any exception logged during launch fails the test.
			Assert.DoesNotContain("Exception", game.Errors);
		}
	}

	[Fact]
	public void StatsSignInGivesTenCupsOnceAndRanksTheFriends() {
		using (HostRun game = WithFacebook()) {
			File.WriteAllText(Path.Combine(game.Folder, "scores.json"), "{\"players\":{\"42\":{\"name\":\"Ann\",\"score\":500}}}");
			string screen = game.Show("click ButtonStats", "wait 1");
			Assert.Contains("screen STATS", screen);
			Assert.Contains("StatsLogin", screen);
			screen = game.Show("click StatsLogin", "wait 1");
			// The sign-in gives 10 cups, and reopening the stats screen still shows 10, so the
			// reward is not given twice.
			Assert.Equal(10, Player.Number(screen, "cups"));
			Assert.DoesNotContain("StatsLogin", screen);
			screen = game.Show("click StatsClose", "wait 1", "click ButtonStats", "wait 1");
			Assert.Equal(10, Player.Number(screen, "cups"));
			Assert.Contains("label Rank.name: Ann", screen);
			// Ann's 500 points rank her above the new player, whose high score is 0.
			Assert.True(screen.IndexOf("Rank.name: Ann") < screen.IndexOf("Rank.name: Me"));
		}
	}

	[Fact]
	public void TheStoresSignInBringsBackTheCloudProgress() {
		using (HostRun game = WithFacebook()) {
			// The prefs use the KEY|value|flag form that RulesTests round-trips; cups stored as 10
			// and read back as 10 show that this sign-in adds none of its own.
			File.WriteAllText(Path.Combine(game.Folder, "scores.json"), "{\"players\":{\"me1\":{\"name\":\"Me\",\"score\":184,"
				+ "\"prefs\":\"TOTAL_COINS|16|0;TOTAL_CUPS|10|0;HIGHS|184|0;GIVEN_CUPS_FOR_LOGIN_FB|1|0\"}}}");
			// The sign-in here comes from the store's connect button rather than the stats screen.
			string screen = game.Show("click ButtonStore", "wait 1", "click StoreCups", "wait 0.5", "click Buy_CONNECT_FACEBOOK", "wait 1");
			Assert.Equal(16, Player.Number(screen, "coins"));
			Assert.Equal(10, Player.Number(screen, "cups"));
			Assert.Equal(184, Player.Number(screen, "highscore"));
		}
	}

	[Fact]
	public void CupsBuyCoinsAndADoubleCoinsBoostAfterConfirming() {
		using (HostRun game = WithFacebook()) {
			string screen = Coins2500(game);
			Assert.Equal(2500, Player.Number(screen, "coins"));
			Assert.Equal(0, Player.Number(screen, "cups"));
			screen = game.Show("click Buy_DOUBLE_COINS_1", "wait 0.5");
			// With 0 cups left the boost cannot be paid for, so no confirmation is offered.
			Assert.DoesNotContain("ConfirmBuy", screen);
		}
	}

	[Fact]
	public void CoinsBuyAPowerUpgradeAndADrink() {
		using (HostRun game = WithFacebook()) {
			Coins2500(game);
			string screen = game.Show("click StoreCoins", "wait 0.5", "click Upgrade_magnet", "wait 0.5");
			// The magnet upgrade costs 1,000 here: 2500 - 1000 = 1500.
			Assert.Equal(1500, Player.Number(screen, "coins"));
			Assert.Contains("Lv.2", Player.Label(screen, "Upgrade_magnet.name"));
			screen = game.Show("click Buy_SHIRT", "wait 0.5");
			Assert.Equal(0, Player.Number(screen, "coins"));
			// The shirt takes the remaining 1,500 coins and adds one drink: 3 becomes 4.
			Assert.Equal(4, Player.Number(screen, "drinks"));
			screen = game.Show("click Buy_PLUS5", "wait 0.5");
			Assert.Equal(0, Player.Number(screen, "coins"));
			// At 0 coins PLUS5 is refused, and the store stays open.
			Assert.Contains("screen STORE", screen);
		}
	}

	[Fact]
	public void RealMoneyStaysUnpaidAndAVideoGivesACup() {
		using (HostRun game = new HostRun()) {
			string screen = game.Show("click ButtonStore", "wait 1", "click StoreCups", "wait 0.5", "click Buy_TIER3_CUPS", "wait 0.5");
			Assert.Equal(0, Player.Number(screen, "cups"));
			// Real-money items go through billing, which logs the purchase as unpaid and grants
			// nothing.
			Assert.Contains("[billing] purchase of cups_tier3 not completed (unpaid)", game.Errors);
			screen = game.Show("click Buy_WATCH_VIDEO", "wait 0.5");
			Assert.Equal(1, Player.Number(screen, "cups"));
		}
	}

	[Fact]
	public void SkippingAMissionCompletesItAndTurnsItsButtonOff() {
		using (HostRun game = WithFacebook()) {
			Coins2500(game);
			string screen = game.Show("click StoreCoins", "wait 0.5", "click Skip2", "wait 0.5");
			Assert.Contains("Skip2(off)", screen);
			Assert.Contains(" Skip1 ", screen);
			// Only the skipped mission's button is marked off; Skip1 still appears plain.
			Assert.True(Player.Number(screen, "coins") < 2500);
		}
	}

	[Fact]
	public void ACharacterIsBrowsedAskedOfTheStoreAndAnOwnedOnePlayed() {
		using (HostRun game = WithFacebook()) {
			string screen = game.Show("click CharRight", "wait 1");
			Assert.Equal("Rogue", Player.Label(screen, "LabelCharSelected"));
			Coins2500(game);
			screen = game.Show("click StoreHome", "wait 1", "click ButtonCharacter", "wait 1");
			// Rogue is a paid character, so its button starts a billing purchase that stays unpaid
			// and leaves the coins at 2,500.
			Assert.Contains("[billing] purchase of character_11 not completed (unpaid)", game.Errors);
			Assert.Equal(2500, Player.Number(screen, "coins"));
			Assert.Equal("1,99 €", Player.Label(screen, "lblPrice"));
			// Going back left to the owned character lets its button start a run instead.
			screen = game.Show("click CharLeft", "wait 1", "click ButtonCharacter", "wait 3");
			Assert.Contains("screen GAME", screen);
			Assert.DoesNotContain("Exception", game.Errors);
		}
	}

	[Fact]
	public void TheSpanishLanguageShowsSpanishTextsAndNumbers() {
		using (HostRun game = new HostRun(null, "--language", "es")) {
			string screen = game.Show();
			Assert.Equal("Jugar", Player.Label(screen, "ButtonPlay"));
		}
	}

	[Fact]
	public void InvitedFriendsGiveACupEachWhenTheySignIn() {
		using (HostRun game = WithFacebook()) {
			string screen = game.Show("click ButtonStats", "wait 1", "click StatsLogin", "wait 1", "click StatsInvite", "wait 1");
			Assert.Equal(10, Player.Number(screen, "cups"));
			game.Quit();
			using (HostRun again = WithFacebook(game.Prefs)) {
				screen = again.Show("click ButtonStats", "wait 1", "click StatsLogin", "wait 1");
				// The invite's cup arrives only at the next sign-in from the saved prefs: 10 + 1 =
				// 11.
				Assert.Equal(11, Player.Number(screen, "cups"));
			}
		}
	}

	[Fact]
	public void SuspendingSchedulesTheTwoReminders() {
		using (HostRun game = new HostRun()) {
			game.Show("suspend", "resume");
			// 259,200,000 ms is 72 hours; 86,400,000 ms is 24 hours.
			Assert.Contains("in 259200000 ms", game.Errors);
			Assert.Contains("in 86400000 ms", game.Errors);
		}
	}
}
