// Stand-in for the cloud score and cloud-save server, kept in a local JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

public class CloudScore
{
	/// <summary>Local store {"players": {"<id>": {"name", "score", "prefs"}}}, read on every call; null = kept in memory for this run.</summary>
	public static string filePath;
	public static List<FBprofile> m_FriendScores = new List<FBprofile>();
	static CloudScore inst;
	static Store memory = new Store();
	static readonly JsonSerializerOptions opts = new JsonSerializerOptions { DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull, WriteIndented = true };

	class Store { public Dictionary<string, Player> players { get; set; } = new Dictionary<string, Player>(); }
	class Player { public string name { get; set; } public int? score { get; set; } public string prefs { get; set; } }

	public static CloudScore GetInstance() { return inst ?? (inst = new CloudScore()); }

	/// <summary>Keeps the higher of the stored and the new score for the signed-in player; callback(false) when nobody is.</summary>
	public void SendScore(int score, int board = 0, Action<bool> callback = null)
	{
		Debug.Log("[cloud] SendScore " + score + " board " + board);
		Store s = Load();
		Player p = Mine(s, true);
		if (p != null)
		{
			p.score = Math.Max(p.score ?? score, score);
			Save(s);
			FacebookCore.instance.me.scores[0] = p.score.ToString();
		}
		if (callback != null) callback(p != null);
	}

	/// <summary>m_FriendScores = one profile per id with a stored score.</summary>
	public void LoadFriendScores(string[] ids, int board, Action<bool> callback)
	{
		Debug.Log("[cloud] LoadFriendScores " + (ids == null ? 0 : ids.Length) + " ids, board " + board);
		Store s = Load();
		if (s != null)
		{
			List<FBprofile> list = new List<FBprofile>();
			Player p;
			foreach (string id in ids ?? new string[0])
				if (s.players.TryGetValue(id, out p) && p.score != null)
				{
					FBprofile f = FBprofile.FBUser(id, p.name ?? "", "");
					f.score = f.scores[0] = p.score.ToString();
					list.Add(f);
				}
			m_FriendScores = list;
		}
		if (callback != null) callback(s != null);
	}

	public int GetMyCloudScore(int board)
	{
		FBprofile me = Me;
		int score = me == null ? 0 : StoredScore(me.id);
		Debug.Log("[cloud] GetMyCloudScore board " + board + " = " + score);
		return score;
	}

	public void ResolveToCloud(string serializedPrefs)
	{
		Debug.Log("[cloud] ResolveToCloud (" + (serializedPrefs ?? "").Length + " chars)");
		Store s = Load();
		Player p = Mine(s, true);
		if (p != null) { p.prefs = serializedPrefs; Save(s); }
	}

	/// <summary>The signed-in player's stored prefs text; null when none or nobody is signed in.</summary>
	public string GetCloudPrefs()
	{
		Player p = Mine(Load(), false);
		Debug.Log("[cloud] GetCloudPrefs " + (p != null && p.prefs != null ? "found" : "none"));
		return p == null ? null : p.prefs;
	}

	internal static int StoredScore(string id)
	{
		Store s = Load();
		Player p;
		return s != null && id != null && s.players.TryGetValue(id, out p) && p.score != null ? p.score.Value : 0;
	}

	static FBprofile Me { get { return FacebookCore.instance != null ? FacebookCore.instance.me : null; } }

	/// <summary>The signed-in player's entry (created, with the current name, when create is set); null when nobody is signed in.</summary>
	static Player Mine(Store s, bool create)
	{
		FBprofile me = Me;
		if (me == null || s == null || me.id == null) return null;
		Player p;
		if (!s.players.TryGetValue(me.id, out p) && create) s.players[me.id] = p = new Player();
		if (p != null && create) p.name = me.name;
		return p;
	}

	/// <summary>The store; a missing file is an empty store, an unreadable one gives null.</summary>
	static Store Load()
	{
		if (filePath == null) return memory;
		if (!File.Exists(filePath)) return new Store();
		try
		{
			Store s = JsonSerializer.Deserialize<Store>(File.ReadAllText(filePath)) ?? new Store();
			if (s.players == null) s.players = new Dictionary<string, Player>();
			return s;
		}
		catch (Exception e) { Debug.Log("[cloud] cannot read " + filePath + ": " + e.Message); return null; }
	}

	static void Save(Store s)
	{
		if (filePath == null) { memory = s; return; }
		try { File.WriteAllText(filePath, JsonSerializer.Serialize(s, opts)); }
		catch (Exception e) { Debug.Log("[cloud] cannot write " + filePath + ": " + e.Message); }
	}
}
