/*
 * Each run test launches from Player.Veteran's prefs so the tutorial is skipped, clicks Play, then
 * mixes key presses and waits, reading state, score, pos and labels from the screen text. The two
 * tutorial tests launch with fresh prefs instead. Graze is shared with MendTests, and the tests of
 * what persists relaunch from the first game's Prefs.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The jobs of a run, played at the console by a player who has done the tutorial: running and
/// scoring, steering, jumping, sliding, shooting, coins, crashes and the chaser, the drink, the
/// start boosts, the save-me offer, the final score, pause, the mystery ball and the tutorial.
/// </summary>
public class RunJobs {

	static HostRun Run(params string[] args) {
		HostRun game = new HostRun(Player.Veteran, args);
		// The half second lets the run start before the caller's first input.
		game.Show("click ButtonPlay", "wait 0.5");
		return game;
	}

	/// <summary>Two quick lane changes to the left graze the rail twice: the second graze is a crash.</summary>
	internal static string Graze(HostRun game) {
		// From the middle lane the first left moves to -2.0 and the second pushes into the rail, a
		// graze (PS_ALMOSTDIE); the 1.3 s wait lets that settle before the second pair.
		game.Show("press left", "wait 0.3", "press left", "wait 1.3");
		return game.Show("press left", "wait 0.5", "press left", "wait 2");
	}

	[Fact]
	public void APlayedRunRunsAndScores() {
		using (HostRun game = Run()) {
			string screen = game.Show("wait 0.5");
			Assert.Contains("screen GAME", screen);
			Assert.Equal("PS_RUNNING", Player.State(screen));
			int first = Player.Number(screen, "score");
			screen = game.Show("wait 0.5");
			int later = Player.Number(screen, "score");
			// Half a second of running scores between 5 and 9 points.
			Assert.InRange(later - first, 5, 9);
			Assert.Equal(later.ToString(), Player.Label(screen, "Game.Score"));
			// The played-games count reaches the prefs file as soon as the run starts.
			Assert.Contains("NUMBER_GAMES_PLAYED", File.ReadAllText(game.Prefs));
		}
	}

	[Fact]
	public void ArrowKeysChangeLaneByOneLane() {
		using (HostRun game = Run()) {
			Assert.Contains("pos=-2.0,", game.Show("press left", "wait 0.4"));
			// Lanes are 2 units apart: one left gives -2.0, and two rights from there give 2.0.
			Assert.Contains("pos=2.0,", game.Show("press right", "wait 0.4", "press right", "wait 0.4"));
		}
	}

	[Fact]
	public void UpJumpsAndLandsRunning() {
		using (HostRun game = Run()) {
			Assert.Equal("PS_JUMP", Player.State(game.Show("press up")));
			// Contains checks that the state is a substring of "PS_LAND PS_RUNNING", so either
			// landing or running passes.
			Assert.Contains(Player.State(game.Show("wait 1")), "PS_LAND PS_RUNNING");
		}
	}

	[Fact]
	public void DownSlidesAndStandsUp() {
		using (HostRun game = Run()) {
			Assert.Equal("PS_SLIDE", Player.State(game.Show("press down")));
			Assert.Equal("PS_RUNNING", Player.State(game.Show("wait 1")));
		}
	}

	[Fact]
	public void ASwipeAfterASlideOrACooldownTapMovesAtOnceAndTheTapStillShoots() {
		using (HostRun game = Run()) {
			// The slide's swipe down, left queued, does not act again in the jump.
			Assert.Equal("PS_JUMP", Player.State(game.Show("press down", "wait 0.1", "press up", "wait 0.1")));
			// The second space falls in the shot's cooldown, yet the left pressed 0.05 s after it
			// still moves to -2.0.
			Assert.Contains("pos=-2.0,", game.Show("wait 1", "press space", "wait 0.4", "press space", "wait 0.05", "press left", "wait 0.3"));
			// The arrow mission starts at 10, so two shots leave 8, showing the cooldown tap still
			// shot.
			Assert.Contains("(8 left)", Player.Label(game.Show("wait 0.5", "click ButtonPause"), "Mission3"));
		}
	}

	[Fact]
	public void SpaceShootsAnArrowThatCountsForTheMission() {
		using (HostRun game = Run()) {
			string screen = game.Show("press space", "wait 0.2", "click ButtonPause");
			Assert.Contains("(9 left)", Player.Label(screen, "Mission3"));
		}
	}

	[Fact]
	public void RunningPicksUpTheCoinsInTheLane() {
		using (HostRun game = Run()) {
			string screen = game.Show("wait 1");
			Assert.True(Player.Number(screen, "coins") > 0);
			Assert.Equal(Player.Number(screen, "coins").ToString(), Player.Label(screen, "Game.Coins"));
		}
	}

	[Fact]
	public void AGrazeBringsTheChaserAndASecondOneIsACrash() {
		using (HostRun game = Run()) {
			string screen = game.Show("press left", "wait 0.3", "press left", "wait 0.3");
			// The first graze only almost kills, and it brings the chaser in.
			Assert.Equal("PS_ALMOSTDIE", Player.State(screen));
			Assert.Contains("pursuer=PURSUER_ENTERING", screen);
			// A second graze within the chaser's time kills, and the save-me offer appears.
			screen = game.Show("wait 1", "press left", "wait 0.5", "press left", "wait 0.1");
			Assert.Equal("PS_DEAD", Player.State(screen));
			Assert.Contains("ButtonSaveMe", screen);
		}
	}

	[Fact]
	public void TheDrinkSavesARunOnce() {
		using (HostRun game = Run()) {
			string screen = game.Show("click PowerSlot1", "wait 0.2");
			Assert.Contains("P_POTION", screen);
			// Using the drink drops the count to 1 and shows P_POTION.
			Assert.Equal(1, Player.Number(screen, "drinks"));
			screen = Graze(game);
			// The graze that would crash leaves the runner running and uses up the potion.
			Assert.Equal("PS_RUNNING", Player.State(screen));
			Assert.DoesNotContain("P_POTION", screen);
		}
	}

	[Fact]
	public void TheLastDrinkRunsOutAndStaysUsedAtTheNextLaunch() {
		using (HostRun game = Run("--seed", "3")) {
			string screen = game.Show("click PowerSlot1", "wait 5", "click ButtonSkipWait", "wait 3", "click ButtonContinue", "wait 1.5");
			// The drink's slot is read off the screen by its [DRINK] tag rather than assumed.
			screen = game.Show("click " + Regex.Match(screen, @"(PowerSlot\d)\[DRINK\]").Groups[1].Value, "wait 0.2");
			Assert.Equal(0, Player.Number(screen, "drinks"));
			// Once its 20 s run out, the drink is over: it no longer saves a crash.
			Assert.DoesNotContain("P_POTION", Player.Autopilot(game, s => !s.Contains("P_POTION("), 21));
			game.Quit();
			// A relaunch from the saved prefs still shows 0 drinks.
			using (HostRun again = new HostRun(game.Prefs))
				Assert.Equal(0, Player.Number(again.Show(), "drinks"));
		}
	}

	[Fact]
	public void AnEarlyCrashIsSavedForFree() {
		using (HostRun game = Run()) {
			string screen = Graze(game);
			Assert.Equal("Free", Player.Label(screen, "SaveMe.Cost"));
			// The free save-me puts the runner back to running within 1 s.
			Assert.Equal("PS_RUNNING", Player.State(game.Show("click ButtonSaveMe", "wait 1")));
		}
	}

	[Fact]
	public void TheFinalScoreAddsTheKillsThenContinueOrExit() {
		using (HostRun game = Run()) {
			string screen = game.Show("press space", "wait 3");
			Assert.Equal("PS_DEAD", Player.State(screen));
			int score = Player.Number(screen, "score");
			screen = game.Show("click ButtonSkipWait", "wait 3");
			Assert.Equal("1", Player.Label(screen, "FinalScore.Bitxos"));
			// One kill adds 10 to the score shown on the final screen.
			Assert.Equal((score + 10).ToString(), Player.Label(screen, "FinalScore.Score"));
			Assert.Equal(4, Player.Number(screen, "coins"));
			screen = game.Show("click ButtonContinue", "wait 1.5");
			Assert.Equal("PS_RUNNING", Player.State(screen));
			// After continuing, the high score is that final score, kill bonus included.
			Assert.Equal(score + 10, Player.Number(screen, "highscore"));
			screen = game.Show("wait 3", "click ButtonSkipWait", "wait 3", "click ButtonExitToMenu", "wait 2");
			// Exiting from the final score goes to the stats screen, not home.
			Assert.Contains("screen STATS", screen);
		}
	}

	[Fact]
	public void TheFinalScoreOfAPlayerSignedInWithATrailingSpaceInTheName() {
		using (HostRun game = new HostRun(Player.Veteran, "--facebook", MendTests.Account("Ann "))) {
			game.Show("click ButtonStats", "wait 1", "click StatsLogin", "wait 1", "click StatsClose", "wait 1", "click ButtonPlay", "wait 0.5");
			string screen = game.Show("press space", "wait 3", "click ButtonSkipWait", "wait 3");
			// The trailing space in the account name does not reach the name shown.
			Assert.Equal("Ann", Player.Label(screen, "FinalScore.BeatName"));
			Assert.Equal(Player.Number(screen, "score").ToString(), Player.Label(screen, "FinalScore.Score"));
		}
	}

	[Fact]
	public void PauseListsTheMissionsAndResumesOrGoesHome() {
		using (HostRun game = Run()) {
			string screen = game.Show("click ButtonPause");
			// Pausing freezes time and lists the missions; the first is the five-jumps one.
			Assert.Contains("timescale=0", screen);
			Assert.StartsWith("Jump 5 times in one run", Player.Label(screen, "Mission1"));
			Assert.Contains("timescale=1", game.Show("click ButtonResume"));
			// Going home needs the confirmation click PauseExitYes after PauseHome.
			screen = game.Show("click ButtonPause", "click PauseHome", "click PauseExitYes", "wait 2");
			Assert.Contains("screen HOME", screen);
		}
	}

	[Fact]
	public void ASecondRunInOneSessionTakesTaps() {
		using (HostRun game = Run()) {
			game.Show("click ButtonPause", "click PauseHome", "click PauseExitYes", "wait 2");
			// The second run still takes taps: pausing it freezes time again.
			Assert.Contains("timescale=0", game.Show("click ButtonPlay", "wait 1", "click ButtonPause"));
		}
	}

	[Fact]
	public void TheTutorialRunOffersNoDrinkBeforeItsPrompt() {
		using (HostRun game = new HostRun())
			Assert.DoesNotContain("PowerSlot1", game.Show("click ButtonPlay", "wait 0.5"));
	}

	[Fact]
	public void TheTutorialTeachesEachGestureOnce() {
		using (HostRun game = new HostRun()) {
			// Two seconds in, the first prompt asks for a swipe up and freezes time until it is
			// answered.
			string screen = game.Show("click ButtonPlay", "wait 2");
			Assert.Contains("label Swipe.Up", screen);
			Assert.Contains("timescale=0", screen);
			Assert.Contains("Well done", Player.Tutorial(game));
			game.Quit();
			using (HostRun again = new HostRun(game.Prefs)) {
				screen = again.Show("click ButtonPlay", "wait 2");
				Assert.DoesNotContain("TRG Tutorial", screen);
				// With the tutorial done and saved, the next run has no tutorial trigger and runs
				// at normal speed.
				Assert.Contains("timescale=1", screen);
			}
		}
	}
}
