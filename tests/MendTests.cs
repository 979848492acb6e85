using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The parts of the first commit that stopped a job, seen through the console (the bought
/// character, the store's header, the UI reset and the kills' ball on the game booted in this
/// process): collisions, a bought character, the store reopened, the skip price, the bow's time,
/// the ball for 50 kills in each run, the double-coins timer and the cloud save.
/// </summary>
[Collection("booted")]
public class MendTests {

	internal static string Account(string name = "Me") {
		string account = Path.Combine(Path.GetTempPath(), "runner-fb-" + System.Guid.NewGuid().ToString("N") + ".json");
		File.WriteAllText(account, "{\"id\":\"me1\",\"name\":\"" + name + "\",\"picture\":\"\",\"friends\":[]}");
		return account;
	}

	/// <summary>Signs in from the stats screen (10 cups) and opens the store on the cups tab.</summary>
	static string SignInAndOpenTheCups(HostRun game) {
		game.Show("click ButtonStats", "wait 1", "click StatsLogin", "wait 1", "click StatsClose", "wait 1", "click ButtonStore", "wait 1");
		return game.Show("click StoreCups", "wait 0.5");
	}

	[Fact]
	public void RunningIntoAWallIsAHeadOnCrash() {
		using (HostRun game = new HostRun(Player.Veteran, "--seed", "1")) {
			game.Show("click ButtonPlay", "wait 0.5");
			Player.Autopilot(game, s => Regex.IsMatch(s, @"ahead OBS Wall side=-?0 at [0-9]\."), 300);
			Assert.Equal("PS_FAILFRONT PS_DEAD", Player.States(game, "PS_FAILFRONT", "PS_DEAD"));
		}
	}

	/// <summary>On the game booted in this process: Rogue as a paid purchase awards it, then the home screen loads again.</summary>
	[Fact]
	public void ABoughtCharacterIsStillOwnedBackOnTheHomeScreen() {
		GlobalData.AwardPlayer(CharactersData.Character.MODEL.STAXX);
		UnityEngine.Application.LoadLevel("mainmenu");
		Program.Step(2);
		Assert.True(UnityEngine.Object.FindObjectOfType<CharactersData>().GetCharacterWithPreset(0).purchased);
	}

	/// <summary>On the game booted in this process: the store opened twice keeps its cups label's width, and a reset hides every panel for good.</summary>
	[Fact]
	public void TheStoreOpenedAgainKeepsItsHeaderAndAResetLeavesThePanelsHidden() {
		UnityEngine.Application.LoadLevel("mainmenu");
		Program.Step(2);
		UI ui = GlobalData.ui;
		ui.uiHome.ButtonStoreClicked();
		Program.Step(30);
		int width = ui.uiStore.labelCups.width;
		ui.uiStore.ButtonClose();
		Program.Step(30);
		ui.uiHome.ButtonStoreClicked();
		Program.Step(30);
		Assert.Equal(width, ui.uiStore.labelCups.width);
		ui.Reset();
		Program.Step(30);
		Assert.False(ui.uiStore.visible || ui.uiHome.visible);
		ui.SetState(UI.STATE.HOME);
		Program.Step(30);
	}

	/// <summary>On the game booted in this process: 50 kills in a run and 50 more after continuing give a ball each.</summary>
	[Fact]
	public void FiftyKillsGiveABallInEachRun() {
		GlobalData.pantallaActual = UI.STATE.GAME;
		UnityEngine.Application.LoadLevel("Game");
		Program.Step(240);
		int balls = GlobalData.goldenBalls;
		for (int i = 0; i < 50; i++)
			GlobalData.ui.uiGame.updateBitxoCounter();
		GlobalData.ui.uiGame.finalScore.ButtonContinue();
		for (int i = 0; i < 50; i++)
			GlobalData.ui.uiGame.updateBitxoCounter();
		Assert.Equal(balls + 2, GlobalData.goldenBalls);
		GlobalData.goldenBalls = balls;
		GlobalData.pantallaActual = UI.STATE.HOME;
		UnityEngine.Application.LoadLevel("mainmenu");
		Program.Step(2);
	}

	[Fact]
	public void SkippingAMissionChargesThePriceShown() {
		using (HostRun game = new HostRun(null, "--facebook", Account())) {
			SignInAndOpenTheCups(game);
			string screen = game.Show("click Buy_COINS1", "wait 0.5", "click ConfirmBuy", "wait 0.5", "click StoreCoins", "wait 0.5");
			int price = int.Parse(Regex.Replace(Player.Label(screen, "Skip1"), @"\D", ""));
			Assert.Equal(300, price);
			screen = game.Show("click Skip1", "wait 0.5");
			Assert.Equal(2500 - price, Player.Number(screen, "coins"));
		}
	}

	[Fact]
	public void TheBowPickedUpFliesForItsUpgradedTime() {
		using (HostRun game = new HostRun(Player.Veteran, "--seed", "21")) {
			game.Show("click ButtonPlay", "wait 0.5");
			string screen = Player.Autopilot(game, s => Regex.IsMatch(s, @"ahead ITEM arc side=-?\d+ at [12]\d\."), 300);
			int side = int.Parse(Regex.Match(screen, @"ahead ITEM arc side=(-?\d+)").Groups[1].Value);
			for (int i = 0; i < System.Math.Abs(side) / 2; i++)
				game.Show(side < 0 ? "press left" : "press right", "wait 0.3");
			int flying = 0;
			for (int i = 0; i < 40 && flying < 2 || Player.State(screen) == "PS_POWERBOW"; i++, flying += Player.State(screen) == "PS_POWERBOW" ? 1 : 0)
				screen = game.Show("wait 0.5");
			// Level 1 of the shot lasts 6 s (GlobalData.GetPowerDuration); the head-start's flight is 15 s.
			Assert.InRange(flying * 0.5, 5, 11);
		}
	}

	[Fact]
	public void TheDoubleCoinsBoostRunsOut() {
		using (HostRun game = new HostRun(null, "--facebook", Account())) {
			SignInAndOpenTheCups(game);
			string screen = game.Show("click Buy_DOUBLE_COINS_1", "wait 0.5", "click ConfirmBuy", "wait 0.5");
			Assert.Matches("00:(10:00|09:59)", Player.Label(screen, "Store.DoubleCoinsTime"));
			Assert.Matches("00:(09:00|08:59)", Player.Label(game.Show("wait 60"), "Store.DoubleCoinsTime"));
			screen = game.Show("wait 541");
			Assert.Equal("", Player.Label(screen, "Store.DoubleCoinsTime"));
			game.Quit();
			using (HostRun again = new HostRun(game.Prefs)) {
				screen = again.Show("click ButtonStore", "wait 1");
				Assert.Equal("", Player.Label(screen, "Store.DoubleCoinsTime"));
			}
		}
	}

	[Fact]
	public void TheSignedInPlayersProgressComesBackFromTheCloud() {
		string account = Account();
		string scores = Path.Combine(Path.GetTempPath(), "runner-scores-" + System.Guid.NewGuid().ToString("N") + ".json");
		using (HostRun game = new HostRun(null, "--facebook", account, "--scores", scores)) {
			SignInAndOpenTheCups(game);
			Assert.Equal(2500, Player.Number(game.Show("click Buy_COINS1", "wait 0.5", "click ConfirmBuy", "wait 0.5"), "coins"));
		}
		Assert.Contains("TOTAL_COINS", File.ReadAllText(scores));
		using (HostRun other = new HostRun(null, "--facebook", account, "--scores", scores)) {
			Assert.Equal(0, Player.Number(other.Show(), "coins"));
			string screen = other.Show("click ButtonStats", "wait 1", "click StatsLogin", "wait 1");
			Assert.Equal(2500, Player.Number(screen, "coins"));
		}
	}

	/// <summary>This device read its unused save-me before signing in; the cloud's used one is what goes back.</summary>
	[Fact]
	public void TheProgressMergedAtSignInGoesBackToTheCloud() {
		string scores = Path.Combine(Path.GetTempPath(), "runner-scores-" + System.Guid.NewGuid().ToString("N") + ".json");
		File.WriteAllText(scores, "{\"players\":{\"me1\":{\"name\":\"Me\",\"prefs\":\"DID_SAVE_ME|yes|2\"}}}");
		using (HostRun game = new HostRun(Player.Veteran, "--facebook", Account(), "--scores", scores)) {
			game.Show("click ButtonPlay", "wait 0.5");
			Assert.Equal("Free", Player.Label(RunJobs.Graze(game), "SaveMe.Cost"));
			game.Show("click ButtonSkipWait", "wait 3", "click ButtonExitToMenu", "wait 2", "click StatsLogin", "wait 1");
		}
		Assert.Contains("DID_SAVE_ME|yes|", File.ReadAllText(scores));
	}
}
