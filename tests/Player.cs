using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>
/// A player at the console: reads `show` and answers with keys and taps, as a person typing would.
/// </summary>
public static class Player {

	static readonly object gate = new object();
	static string veteran;

	/// <summary>
	/// A prefs file of a player who has done the tutorial (played once through the console),
	/// made on first use and copied for each test that needs it.
	/// </summary>
	public static string Veteran {
		get {
			lock (gate) {
				if (veteran == null) {
					using (HostRun game = new HostRun()) {
						Tutorial(game);
						game.Quit();
						veteran = Path.Combine(Path.GetTempPath(), "runner-veteran-" + Guid.NewGuid().ToString("N") + ".txt");
						File.Copy(game.Prefs, veteran);
					}
				}
				return veteran;
			}
		}
	}

	/// <summary>
	/// Starts a run from the home screen and answers each tutorial prompt until it is done.
	/// </summary>
	public static string Tutorial(HostRun game) {
		string screen = game.Show("click ButtonPlay", "wait 1");
		for (int i = 0; i < 200 && !screen.Contains("Well done"); i++) {
			if (screen.Contains("label Swipe.Up"))
				screen = game.Show("press up", "wait 0.5");
			else if (screen.Contains("label Swipe.Down"))
				screen = game.Show("press down", "wait 0.5");
			else if (screen.Contains("label Swipe.Left"))
				screen = game.Show("press left", "wait 0.5");
			else if (screen.Contains("label Swipe.Right"))
				screen = game.Show("press right", "wait 0.5");
			else if (screen.Contains("label Swipe.Tap: Tap!"))
				screen = game.Show("press space", "wait 0.5");
			else if (screen.Contains("label Swipe.Tap"))
				screen = game.Show("click PowerSlot1", "wait 0.5");
			else
				screen = game.Show("wait 0.25");
		}
		return screen;
	}

	/// <summary>
	/// With no more input, which of the given states the runner goes through, in order, within 6 s
	/// (looked at every frame).
	/// </summary>
	public static string States(HostRun game, params string[] wanted) {
		List<string> seen = new List<string>();
		for (int i = 0; i < 360 && seen.Count < wanted.Length; i++) {
			string state = State(game.Show("wait 0.0167"));
			if (Array.IndexOf(wanted, state) >= 0 && !seen.Contains(state))
				seen.Add(state);
		}
		return string.Join(" ", seen);
	}

	public static string State(string screen) {
		return Regex.Match(screen, @"run state=(\w+)").Groups[1].Value;
	}

	public static int Number(string screen, string name) {
		return int.Parse(Regex.Match(screen, @"\b" + name + @"=(-?\d+)").Groups[1].Value);
	}

	public static string Label(string screen, string name) {
		return Regex.Match(screen, "label " + Regex.Escape(name) + ": (.*)").Groups[1].Value.TrimEnd();
	}

	/// <summary>
	/// Runs on, dodging what is in its way: it jumps fences, spikes and gaps, slides under bars,
	/// turns at corners (left, then right), shoots the enemies, chests and the dragon in its lane, and
	/// changes lane around anything else, shots included. Stops when done says so, when the runner
	/// dies, or after seconds of game time.
	/// </summary>
	public static string Autopilot(HostRun game, Func<string, bool> done, double seconds) {
		Func<string, bool> shoot = name => name.StartsWith("ANIMAL") || name == "OBS Chest" || name == "DRAGON";
		string screen = game.Show("wait 0.1");
		bool turnLeft = true, inTurn = false;
		int lane = 0;
		double t = 0, nextShot = 0;
		while (t < seconds && !done(screen) && State(screen) != "PS_DEAD") {
			string key = null;
			// One turn a corner: the runner is still inside the corner's trigger after turning.
			if (screen.Contains(" at-turn") && !inTurn) {
				key = turnLeft ? "left" : "right";
				turnLeft = !turnLeft;
				lane = 0;
			}
			inTurn = screen.Contains(" at-turn");
			foreach (Match m in Regex.Matches(screen, @"ahead (.+?) side=(-?\d+) at ([\d.]+)")) {
				string name = m.Groups[1].Value;
				float side = float.Parse(m.Groups[2].Value), at = float.Parse(m.Groups[3].Value);
				bool over = name.Contains("Valla") || name.Contains("Spikes") || name.StartsWith("SEA");
				bool shot = name.StartsWith("PROJ") || name.StartsWith("OBJ_Dragon");
				if (key != null || (Math.Abs(side) >= 1 && !name.StartsWith("SEA")) || name.StartsWith("TRG") || name.StartsWith("ITEM"))
					continue;
				if (shot) {
					if (at < 14)
						key = FreeSide(screen, lane);
				}
				else if (over && at < (name.StartsWith("SEA") ? 5.5f : 6f))
					key = "up";
				else if (name.Contains("Bar") && at < 5)
					key = "down";
				else if (shoot(name) && at < 25 && t >= nextShot) {
					key = "space";
					nextShot = t + 0.8;
				}
				else if (!over && !name.Contains("Bar") && !shoot(name) && at < 10)
					key = FreeSide(screen, lane);
			}
			if (key == "left")
				lane--;
			if (key == "right")
				lane++;
			// A lane change takes 0.2 s; the next gesture waits for it.
			double step = key == "left" || key == "right" ? 0.25 : 0.1;
			screen = game.Show(key == null ? "wait 0.1" : "press " + key, "wait " + (step - 1 / 60.0).ToString("0.000", System.Globalization.CultureInfo.InvariantCulture));
			t += step;
		}
		return screen;
	}

	/// <summary>
	/// The lane change, from lane -1, 0 or 1, towards the side with nothing in the way.
	/// </summary>
	static string FreeSide(string screen, int lane) {
		List<string> blocked = new List<string>();
		foreach (Match m in Regex.Matches(screen, @"ahead (.+?) side=(-?\d+) at ([\d.]+)"))
			if (float.Parse(m.Groups[3].Value) < 14 && !m.Groups[1].Value.StartsWith("TRG") && !m.Groups[1].Value.StartsWith("ITEM"))
				blocked.Add(m.Groups[2].Value);
		bool canLeft = lane > -1 && !blocked.Contains("-2"), canRight = lane < 1 && !blocked.Contains("2");
		return canLeft && !(canRight && lane < 0) ? "left" : "right";
	}
}
