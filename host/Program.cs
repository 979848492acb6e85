using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. It sets the machine's settings, builds the scenes (Scenes),
/// steps the frame loop at a fixed rate and takes typed commands from standard input, one a line:
/// wait SECONDS, press KEY, click NAME, show, suspend, resume, quit.
/// </summary>
public static class Program {

	public const float STEP = 1f / 60f;

	static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode> {
		{ "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow }, { "up", KeyCode.UpArrow },
		{ "down", KeyCode.DownArrow }, { "space", KeyCode.Space }, { "escape", KeyCode.Escape },
	};

	public static int Main(string[] args) {
		Start(args);
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (!Command(line.Trim()))
				return 0;
		}
		Command("quit");
		return 0;
	}

	/// <summary>
	/// Applies the settings and opens the first scene, as the game does.
	/// </summary>
	public static void Start(string[] args) {
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		string prefs = Setting(args, "prefs", "RUNNER_PREFS", "prefs.txt");
		string folder = Path.GetDirectoryName(Path.GetFullPath(prefs));
		Directory.CreateDirectory(folder);
		PlayerPrefs.filePath = prefs;
		FB.feedFilePath = Path.Combine(folder, "feed.txt");
		SocialUtil.outboxFilePath = Path.Combine(folder, "outbox.txt");
		FacebookCore.accountFilePath = Setting(args, "facebook", "RUNNER_FACEBOOK", null);
		CloudScore.filePath = Setting(args, "scores", "RUNNER_SCORES", Path.Combine(folder, "scores.json"));
		Application.systemLanguage = Language(Setting(args, "language", "RUNNER_LANGUAGE", "en"));
		string seed = Setting(args, "seed", "RUNNER_SEED", null);
		if (seed != null)
			UnityEngine.Random.InitState(int.Parse(seed));
		Application.dataPath = AppContext.BaseDirectory;
		Application.levelNames = new[] { "splash", "mainmenu", "Game" };
		Application.SceneBuilder = Scenes.Build;

		Application.LoadLevel("mainmenu");
		Step(2);
	}

	/// <summary>
	/// A setting from --name VALUE on the command line, else the environment variable, else the
	/// default.
	/// </summary>
	static string Setting(string[] args, string name, string variable, string fallback) {
		int i = Array.IndexOf(args, "--" + name);
		if (i >= 0 && i + 1 < args.Length)
			return args[i + 1];
		return Environment.GetEnvironmentVariable(variable) ?? fallback;
	}

	static SystemLanguage Language(string code) {
		switch (code.ToLowerInvariant()) {
		case "en": return SystemLanguage.English;
		case "es": return SystemLanguage.Spanish;
		case "ca": return SystemLanguage.Catalan;
		case "fr": return SystemLanguage.French;
		case "de": return SystemLanguage.German;
		// A code the engine doesn't name is a language the game doesn't know.
		default: return Enum.TryParse(code, true, out SystemLanguage language) ? language : SystemLanguage.Unknown;
		}
	}

	public static void Step(int frames) {
		for (int i = 0; i < frames; i++)
			PlayerLoop.Step(STEP);
	}

	/// <summary>
	/// Runs one command; false when the program is to end.
	/// </summary>
	public static bool Command(string line) {
		string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return true;
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0]) {
		case "wait":
			Step(Mathf.RoundToInt(float.Parse(arg) / STEP));
			break;
		case "press":
			if (!keys.ContainsKey(arg)) {
				Console.WriteLine("unknown key " + arg + " (left, right, up, down, space, escape)");
				break;
			}
			Input.PressKey(keys[arg]);
			Step(1);
			break;
		case "click":
			Click(arg);
			break;
		case "show":
			Console.Write(Show());
			break;
		case "suspend":
		case "resume":
			PlayerLoop.Broadcast("OnApplicationPause", words[0] == "suspend");
			Step(1);
			break;
		case "quit":
			PlayerLoop.Broadcast("OnApplicationQuit");
			return false;
		default:
			Console.WriteLine("unknown command " + words[0] + " (wait, press, click, show, suspend, resume, quit)");
			break;
		}
		return !Application.quitRequested;
	}

	/// <summary>
	/// A tap on the button object of that name, as NGUI does it: the tapped collider becomes
	/// UICamera.lastHit and the object gets OnClick.
	/// </summary>
	static void Click(string name) {
		// The loading screen covers the buttons until the run is ready.
		if (GlobalData.ui != null && GlobalData.ui.txSplash.gameObject.activeInHierarchy) {
			Console.WriteLine("loading, no button can be tapped");
			return;
		}
		foreach (UIButton button in UnityEngine.Object.FindObjectsOfType<UIButton>()) {
			if (button.name != name)
				continue;
			RaycastHit hit = new RaycastHit();
			hit.collider = button.GetComponent<Collider>();
			UICamera.lastHit = hit;
			button.gameObject.SendMessage("OnClick");
			Step(1);
			return;
		}
		Console.WriteLine("no button " + name + " on screen");
	}

	/// <summary>
	/// What the runner sees within 40 units ahead, nearest first: each obstacle, enemy, shot and
	/// pickup with its side offset from the runner (lanes are 2 apart, negative is left) and
	/// distance, the dragon with its health bar, then the coins by lane.
	/// </summary>
	static void Ahead(StringBuilder s, Transform player) {
		List<KeyValuePair<float, string>> seen = new List<KeyValuePair<float, string>>();
		SortedDictionary<string, int> coins = new SortedDictionary<string, int>();
		foreach (Behaviour thing in UnityEngine.Object.FindObjectsOfType<Behaviour>()) {
			if (!(thing is BaseObstacle || thing is PowerUp || thing is BaseProjectile) || thing is CoinsGenerator || thing is ArrowProjectile)
				continue;
			Vector3 d = thing.transform.position - player.position;
			float along = Vector3.Dot(d, player.forward);
			string side = Vector3.Dot(d, player.right).ToString("0");
			if (along <= 0f || along >= 40f)
				continue;
			if (thing is CoinController)
				coins[side] = coins.ContainsKey(side) ? coins[side] + 1 : 1;
			else
				seen.Add(new KeyValuePair<float, string>(along, thing.name + " side=" + side + " at " + along.ToString("0.0")
					+ (thing is Dragon ? " hp=" + ((Dragon)thing).hp + "/" + ((Dragon)thing).totalhp : "")));
		}
		seen.Sort((a, b) => a.Key.CompareTo(b.Key));
		foreach (KeyValuePair<float, string> thing in seen)
			s.Append("ahead ").Append(thing.Value).Append('\n');
		foreach (KeyValuePair<string, int> lane in coins)
			s.Append("ahead ").Append(lane.Value).Append(" coins side=").Append(lane.Key).Append('\n');
	}

	/// <summary>
	/// What is on screen: the UI state and each panel, the labels with text, the buttons, then the
	/// run and the player's totals.
	/// </summary>
	public static string Show() {
		StringBuilder s = new StringBuilder();
		if (GlobalData.ui != null) {
			s.Append("screen ").Append(GlobalData.ui.getState()).Append('\n');
			s.Append("panels");
			UI ui = GlobalData.ui;
			foreach (UIPanelGeneric panel in new UIPanelGeneric[] { ui.uiHome, ui.uiGame, ui.uiMission, ui.uiMystery, ui.uiHigh, ui.uiStore, ui.uiAch, ui.uiStats })
				s.Append(' ').Append(panel.name).Append('=').Append(panel.visible && panel.gameObject.activeInHierarchy ? "shown" : "hidden");
			s.Append('\n');
		}
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>()) {
			if (label.enabled && label.alpha > 0 && !string.IsNullOrEmpty(label.text))
				s.Append("label ").Append(label.name).Append(": ").Append(label.text.Replace("\n", " / ")).Append('\n');
		}
		s.Append("buttons");
		foreach (UIButton button in UnityEngine.Object.FindObjectsOfType<UIButton>()) {
			UIPower slot = button.transform.parent.GetComponent<UIPower>();
			s.Append(' ').Append(button.name).Append(slot != null ? "[" + slot.getPower() + "]" : "").Append(button.isEnabled ? "" : "(off)");
		}
		s.Append('\n');
		if (Game.Instance != null && Game.Instance.playerController.CurrentState != null) {
			PlayerStateController player = Game.Instance.playerController;
			s.Append("run state=").Append(player.currentStateEnum).Append(" score=").Append(GlobalData.score)
				.Append(" coins=").Append(GlobalData.coins).Append(" mult=").Append(GlobalData.scoreMult)
				.Append(" speed=").Append(player.speed).Append(" biome=").Append(Biomes.getBiomeActual())
				.Append(" lap=").Append(Biomes.numVolta).Append(" pursuer=").Append(Game.Instance.pursuerController.currentStateEnum)
				.Append(" powers=");
			foreach (BasePowerState power in player.powerController.Powers) {
				if (power != null && power.IsActive)
					s.Append(power.PowerType).Append('(').Append(power.TimeRemaining.ToString("0.0")).Append(")");
			}
			Vector3 at = player.transform.position;
			s.Append(" pos=").Append(at.x.ToString("0.0")).Append(',').Append(at.y.ToString("0.0")).Append(',').Append(at.z.ToString("0.0"))
				.Append(player.isInsideRotatationTrigger ? " at-turn" : "").Append('\n');
			Ahead(s, player.transform);
		}
		s.Append("totals coins=").Append(GlobalData.totalCoins).Append(" cups=").Append(GlobalData.totalCups)
			.Append(" highscore=").Append(GlobalData.highScore).Append(" balls=").Append(GlobalData.goldenBalls)
			.Append(" drinks=").Append(GlobalData.nSamarretes).Append(" timescale=").Append(Time.timeScale).Append('\n');
		return s.ToString();
	}
}
