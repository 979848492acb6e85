/*
 * Plays seeded runs through HostRun and checks track events by reading the game's text screen.
 * Each test starts a run with Run and lets Player.Autopilot play until a predicate on the screen
 * text holds. It then sends key presses and waits through Show and asserts on the screen that
 * comes back. Near and inline regexes read the "ahead" and status fields, and Hunt holds the
 * shoot-and-count flow that the four enemy tests share.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The jobs along the track, played by a careful player (Player.Autopilot) on a seeded track:
/// corners, hazards, throwers, the enemies, chests, portals, power-ups and the dragon.
/// </summary>
public class TrackJobs {

	static HostRun Run(int seed) {
		HostRun game = new HostRun(Player.Veteran, "--seed", seed.ToString());
		game.Show("click ButtonPlay", "wait 0.5");
		return game;
	}

	static bool Near(string screen, string name, float within) {
		// The side pattern accepts only 0 or -0, so just something in the runner's own lane
		// counts; for "ahead OBS Chest side=0 at 8.5" with within 10, this returns true.
		Match m = Regex.Match(screen, "ahead " + Regex.Escape(name) + @" side=-?0 at ([\d.]+)");
		// Success is tested first so a missing entry yields false instead of parsing an empty
		// group.
		return m.Success && float.Parse(m.Groups[1].Value) < within;
	}

	/// <summary>
	/// Runs until the target is in the lane ahead, shoots it and returns the kills before and after.
	/// </summary>
	static int[] Hunt(int seed, string target) {
		using (HostRun game = Run(seed)) {
			string screen = Player.Autopilot(game, s => Near(s, target, 22), 300);
			Assert.True(Near(screen, target, 22));
			// The kill count is taken from the same screen that showed the target, before the
			// shot.
			int before = int.Parse(Player.Label(screen, "Game.Bitxos"));
			screen = game.Show("press space", "wait 0.6");
			Assert.DoesNotContain("Exception", game.Errors);
			// The result is {before, after}, and callers expect after to be before + 1.
			return new[] { before, int.Parse(Player.Label(screen, "Game.Bitxos")) };
		}
	}

	[Fact]
	public void ACornerTurnsTheRunner() {
		using (HostRun game = Run(7)) {
			string screen = Player.Autopilot(game, s => s.Contains(" at-turn"), 200);
			Assert.Contains(" at-turn", screen);
			float x = float.Parse(Regex.Match(screen, @"pos=(-?[\d.]+)").Groups[1].Value);
			screen = game.Show("press left", "wait 0.5");
			// The position must fall by more than 4 within half a second of pressing left, e.g.
			// from 10 to below 6.
			Assert.True(float.Parse(Regex.Match(screen, @"pos=(-?[\d.]+)").Groups[1].Value) < x - 4);
			Assert.Equal("PS_RUNNING", Player.State(screen));
		}
	}

	[Fact]
	public void APortalBringsTheNextBiomeAndMoreSpeed() {
		using (HostRun game = Run(7)) {
			string screen = Player.Autopilot(game, s => s.Contains("biome=SETAS"), 200);
			// Speed is 14 on the first screen showing the new biome and must read 15 one second
			// later.
			Assert.Contains("speed=14", screen);
			screen = game.Show("wait 1");
			Assert.Contains("biome=SETAS", screen);
			Assert.Contains("speed=15", screen);
		}
	}

	[Fact]
	public void FallingIntoTheWaterEndsTheRun() {
		using (HostRun game = Run(7)) {
			Player.Autopilot(game, s => Near(s, "SEA Water", 7), 200);
			Assert.Equal("PS_WATERPOOL PS_DEAD", Player.States(game, "PS_WATERPOOL", "PS_DEAD"));
		}
	}

	[Fact]
	public void AThrowersFireballBurnsTheRunner() {
		using (HostRun game = Run(7)) {
			// The "[12]\d\." part limits the thrower's distance to 10 up to just under 30.
			string screen = Player.Autopilot(game, s => Regex.IsMatch(s, @"ahead OBS FireThrower side=-?\d+ at [12]\d\."), 300);
			// Into the thrower's lane, then no more dodging.
			int side = int.Parse(Regex.Match(screen, @"ahead OBS FireThrower side=(-?\d+)").Groups[1].Value);
			// Integer division sets the press count, so side=-4 gives two left presses and side=1
			// gives none.
			for (int i = 0; i < System.Math.Abs(side) / 2; i++)
				game.Show(side < 0 ? "press left" : "press right", "wait 0.3");
			Assert.Equal("PS_BURN_DEATH PS_DEAD", Player.States(game, "PS_BURN_DEATH", "PS_DEAD"));
		}
	}

	[Fact]
	public void AnArrowKillsTheSkeleton() {
		int[] kills = Hunt(7, "ANIMAL Skeleton");
		Assert.Equal(kills[0] + 1, kills[1]);
	}

	[Fact]
	public void AnArrowKillsTheSpider() {
		int[] kills = Hunt(1, "ANIMAL Spider Ground");
		Assert.Equal(kills[0] + 1, kills[1]);
	}

	[Fact]
	public void AnArrowKillsTheCow() {
		int[] kills = Hunt(7, "ANIMAL Cow");
		Assert.Equal(kills[0] + 1, kills[1]);
	}

	[Fact]
	public void AnArrowKillsTheZombie() {
		int[] kills = Hunt(3, "ANIMAL Zombie");
		Assert.Equal(kills[0] + 1, kills[1]);
	}

	[Fact]
	public void AnArrowBreaksAChestToRunThrough() {
		using (HostRun game = Run(3)) {
			string screen = Player.Autopilot(game, s => Near(s, "OBS Chest", 10), 300);
			Assert.True(Near(screen, "OBS Chest", 10));
			screen = game.Show("press space", "wait 1");
			Assert.False(Near(screen, "OBS Chest", 10));
			Assert.Equal("PS_RUNNING", Player.State(screen));
		}
	}

	[Fact]
	public void APowerUpPickedUpRunsItsPower() {
		using (HostRun game = Run(6)) {
			string screen = Player.Autopilot(game, s => Regex.IsMatch(s, @"powers=P_"), 600);
			Assert.Matches(@"powers=P_(MAGNET|HIGHARROW|BOOTS|X2SCORE|X2COINS)", screen);
		}
	}

	[Fact]
	public void TheDragonComesAfterALapAndTakesHits() {
		using (HostRun game = Run(7)) {
			// The backreference lookahead matches only when current hp differs from the maximum:
			// "hp=8/10" matches and "hp=10/10" does not, while \b lets "hp=10/100" match.
			string screen = Player.Autopilot(game, s => Regex.IsMatch(s, @"DRAGON .* hp=(\d+)/(?!\1\b)"), 600);
			Match hp = Regex.Match(screen, @"DRAGON .* hp=(\d+)/(\d+)");
			Assert.True(int.Parse(hp.Groups[1].Value) < int.Parse(hp.Groups[2].Value));
			int score = Player.Number(screen, "score");
			// The score has to read the same after another half second.
			Assert.Equal(score, Player.Number(game.Show("wait 0.5"), "score"));
		}
	}
}
