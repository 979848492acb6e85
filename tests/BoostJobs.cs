using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The jobs that join the menus and a run for a signed-in player with coins: the start boosts, the
/// friends to beat, the store's upgrade tutorial and the mystery ball from a shared score.
/// </summary>
public class BoostJobs {

	/// <summary>
	/// A player who has done the tutorial, signs in with a local Facebook account (friend 42 has
	/// scored 500) and changes the first 10 cups for 2,500 coins; the store stays open.
	/// </summary>
	static HostRun Rich(out string screen) {
		string account = Path.Combine(Path.GetTempPath(), "runner-fb-" + System.Guid.NewGuid().ToString("N") + ".json");
		File.WriteAllText(account, "{\"id\":\"me1\",\"name\":\"Me\",\"picture\":\"\",\"friends\":[{\"id\":\"42\",\"name\":\"Ann\"}]}");
		HostRun game = new HostRun(Player.Veteran, "--facebook", account);
		File.WriteAllText(Path.Combine(game.Folder, "scores.json"), "{\"players\":{\"42\":{\"name\":\"Ann\",\"score\":500}}}");
		game.Show("click ButtonStats", "wait 1", "click StatsLogin", "wait 1", "click StatsClose", "wait 1", "click ButtonStore", "wait 1");
		screen = game.Show("click StoreCups", "wait 0.5", "click Buy_COINS1", "wait 0.5", "click ConfirmBuy", "wait 0.5", "click StoreCoins", "wait 0.5");
		return game;
	}

	/// <summary>
	/// Buys the boost in the store, plays, and after the given seconds taps the slot that holds it.
	/// </summary>
	static string UseBoost(HostRun game, string item, string power, string after) {
		game.Show("click Buy_" + item, "wait 0.5", "click StoreHome", "wait 1");
		string screen = game.Show("click ButtonPlay", "wait " + after);
		return game.Show("click " + Regex.Match(screen, @"(PowerSlot\d)\[" + power + @"\]").Groups[1].Value, "wait 0.1");
	}

	[Fact]
	public void ThePlusFiveBoostRaisesTheMultiplier() {
		string screen;
		using (HostRun game = Rich(out screen)) {
			screen = UseBoost(game, "PLUS5", "INITIAL_PLUS_FIVE", "0.5");
			Assert.Contains("mult=6", screen);
			Assert.Equal("X6", Player.Label(screen, "Game.Mult"));
		}
	}

	[Fact]
	public void TheHeadStartShotFliesTheRunnerAndLandsIt() {
		string screen;
		using (HostRun game = Rich(out screen)) {
			UseBoost(game, "HEADSTART", "INITIAL_SHOT", "0.5");
			screen = game.Show("wait 2");
			Assert.Equal("PS_POWERBOW", Player.State(screen));
			int score = Player.Number(screen, "score");
			for (int i = 0; i < 40 && Player.State(screen) == "PS_POWERBOW"; i++)
				screen = game.Show("wait 1");
			Assert.Contains(Player.State(screen), "PS_RUNNING PS_FALL PS_LAND");
			Assert.True(Player.Number(screen, "score") > score + 200);
			Assert.True(Player.Number(screen, "coins") > 20);
		}
	}

	[Fact]
	public void TheFriendToBeatCountsDown() {
		string screen;
		using (HostRun game = Rich(out screen)) {
			screen = game.Show("click StoreHome", "wait 1", "click ButtonPlay", "wait 1");
			Assert.Equal((500 - Player.Number(screen, "score")).ToString(), Player.Label(screen, "FriendCard.Score"));
		}
	}

	[Fact]
	public void AfterARunTheStoreGivesTheFirstJumpUpgradeFree() {
		string screen;
		using (HostRun game = Rich(out screen)) {
			game.Show("click StoreHome", "wait 1", "click ButtonPlay", "wait 5", "click ButtonSkipWait", "wait 3");
			screen = game.Show("click ButtonExitToMenu", "wait 2");
			Assert.Contains("label TutorialGoHome", screen);
			int coins = Player.Number(screen, "coins");
			screen = game.Show("click StatsClose", "wait 1", "click ButtonStore", "wait 1");
			Assert.Equal("Free", Player.Label(screen, "Upgrade_jump"));
			screen = game.Show("click Upgrade_jump", "wait 0.5");
			Assert.Equal(coins, Player.Number(screen, "coins"));
			Assert.Contains("Lv.2", Player.Label(screen, "Upgrade_jump.name"));
		}
	}

	[Fact]
	public void ASharedScoreGivesAMysteryBallToOpen() {
		string screen;
		using (HostRun game = Rich(out screen)) {
			game.Show("click StoreHome", "wait 1", "click ButtonPlay", "wait 5", "click ButtonSkipWait", "wait 3");
			screen = game.Show("click ButtonShare", "wait 0.5");
			Assert.Equal(1, Player.Number(screen, "balls"));
			screen = game.Show("click ButtonExitToMenu", "wait 2");
			Assert.Contains("screen MYSTERY", screen);
			screen = game.Show("press space", "wait 2");
			Assert.Equal(0, Player.Number(screen, "balls"));
			Assert.Contains("screen HOME", game.Show("press space", "wait 2"));
		}
	}
}
