// Stand-in for the Unity engine: the machine side (Application and scene loading, PlayerPrefs, Resources, Input, Screen, SystemInfo, Debug, attributes).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum SystemLanguage { Catalan = 5, English = 10, French = 14, German = 15, Italian = 21, Portuguese = 28, Spanish = 34, Unknown = 42 }

	public static class Application
	{
		/// <summary>Builds the named scene; new objects get Awake/OnEnable only after it returns.</summary>
		public static Action<string> SceneBuilder;
		/// <summary>Scene names by build index (set by the host).</summary>
		public static string[] levelNames = new string[0];
		public static int loadedLevel { get; private set; } = -1;
		public static string loadedLevelName { get; private set; } = "";
		public static bool isLoadingLevel { get; private set; }
		public static string dataPath, persistentDataPath;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static int targetFrameRate = -1;
		public static string version = "1.0";
		public static bool isEditor => false;
		public static bool quitRequested;
		internal static string pendingLevel;
		internal static readonly List<GameObject> created = new();

		/// <summary>Deferred: runs at the end of the current frame, or at the start of the next Step when called between frames.</summary>
		public static void LoadLevel(string name) => pendingLevel = name;
		public static void LoadLevel(int index) => LoadLevel(levelNames[index]);
		/// <summary>
		/// Only writes the URL to standard output, where Unity opens it in the platform's browser
		/// or handler.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
		/// <summary>
		/// Only sets quitRequested for the host to read, where Unity's Quit ends the player.
		/// </summary>
		public static void Quit() => quitRequested = true;

		internal static void DoLoad()
		{
			string name = pendingLevel;
			pendingLevel = null;
			loadedLevelName = name;
			loadedLevel = Array.IndexOf(levelNames ?? new string[0], name);
			foreach (var g in PlayerLoop.objects.ToArray())
				if (!g.destroyed && g.tr.par == null && !g.dontDestroy) PlayerLoop.DestroyNow(g);
			created.Clear();
			isLoadingLevel = true;
			try { SceneBuilder?.Invoke(name); }
			catch (Exception e) { PlayerLoop.LogException(e); }
			finally { isLoadingLevel = false; }
			var list = created.ToArray();
			created.Clear();
			foreach (var g in list) g.pending = false;
			foreach (var g in list)
				if (!g.destroyed && g.activeInHierarchy)
					foreach (var c in g.comps.ToArray())
						if (c is MonoBehaviour mb) PlayerLoop.Wake(mb);
		}
	}

	/// <summary>Typed values kept in the text file at filePath (type, key, value per line); null = memory only.</summary>
	public static class PlayerPrefs
	{
		public static string filePath;
		static Dictionary<string, object> data;
		static string loadedFrom;

		static Dictionary<string, object> D
		{
			get
			{
				if (data != null && loadedFrom == filePath) return data;
				data = new Dictionary<string, object>();
				loadedFrom = filePath;
				if (filePath != null && File.Exists(filePath))
					foreach (var line in File.ReadAllLines(filePath))
					{
						var p = line.Split('\t');
						if (p.Length != 3) continue;
						string k = Unesc(p[1]), v = Unesc(p[2]);
						if (p[0] == "i" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) data[k] = i;
						else if (p[0] == "f" && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) data[k] = f;
						else if (p[0] == "s") data[k] = v;
					}
				return data;
			}
		}
		static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unesc(string s)
		{
			var b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		public static int GetInt(string key, int defaultValue = 0) => D.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => D.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		/// <summary>
		/// Each setter writes the whole file at once, where Unity keeps changes in memory until
		/// Save or application exit.
		/// </summary>
		public static void SetInt(string key, int value) { D[key] = value; Save(); }
		public static void SetFloat(string key, float value) { D[key] = value; Save(); }
		public static void SetString(string key, string value) { D[key] = value ?? ""; Save(); }
		public static bool HasKey(string key) => D.ContainsKey(key);
		public static void DeleteKey(string key) { if (D.Remove(key)) Save(); }
		public static void DeleteAll() { D.Clear(); Save(); }
		public static void Save()
		{
			if (filePath == null) return;
			var lines = new List<string>();
			foreach (var kv in D)
			{
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				lines.Add(t + "\t" + Esc(kv.Key) + "\t" + Esc(v));
			}
			var dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
			Directory.CreateDirectory(dir);
			File.WriteAllLines(filePath, lines);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public byte[] bytes => Encoding.UTF8.GetBytes(text);
		public TextAsset(string text) { this.text = text ?? ""; }
		public override string ToString() => text;
	}

	public static class Resources
	{
		/// <summary>TextAsset from &lt;Application.dataPath&gt;/Resources/&lt;path&gt; with .txt, .json, .xml or .bytes; null if none.</summary>
		public static Object Load(string path)
		{
			if (Application.dataPath == null || path == null) return null;
			foreach (var ext in new[] { ".txt", ".json", ".xml", ".bytes" })
			{
				var f = Path.Combine(Application.dataPath, "Resources", path + ext);
				if (File.Exists(f)) return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) };
			}
			return null;
		}
		public static T Load<T>(string path) where T : Object => Load(path) as T;
		/// <summary>
		/// Does nothing here, where Unity unloads assets that nothing references.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> queued = new(), down = new(), up = new();
		/// <summary>The key is down (GetKeyDown and GetKey true) during the next frame only.</summary>
		public static void PressKey(KeyCode key) => queued.Add(key);
		internal static void NextFrame()
		{
			up.Clear(); up.UnionWith(down);
			down.Clear(); down.UnionWith(queued);
			queued.Clear();
		}
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		/// <summary>
		/// Reads the same set as GetKeyDown, so a key counts as held only during the one frame
		/// after PressKey, unlike Unity, where GetKey stays true while the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static int touchCount => 0;
		public static Vector3 mousePosition => Vector3.zero;
		public static bool GetMouseButtonDown(int button) => false;
		public static bool GetMouseButton(int button) => false;
		public static bool GetMouseButtonUp(int button) => false;
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

	public static class Screen
	{
		/// <summary>
		/// Plain fields with fixed defaults, unlike Unity, which reports the real display size.
		/// </summary>
		public static int width = 720, height = 1280;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
	}

	public static class SystemInfo
	{
		public static int systemMemorySize = 2048, graphicsMemorySize = 512;
		public static string deviceUniqueIdentifier = "standin-device-0001";
	}

	/// <summary>Writes to standard error.</summary>
	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine("Log: " + message);
		public static void Log(object message, Object context) => Log(message);
		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
	}

	public class PropertyAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : PropertyAttribute { public readonly float height; public SpaceAttribute(float height = 8) { this.height = height; } }
	public class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
	public class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
	public class HideInInspector : Attribute { }
	public class SerializeField : Attribute { }
	public class ExecuteInEditMode : Attribute { }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	/// <summary>Documentation only here: AddComponent does not add the required types.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type type, Type type1 = null, Type type2 = null) { m_Type0 = type; m_Type1 = type1; m_Type2 = type2; }
	}
}
