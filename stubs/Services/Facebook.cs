// Stand-in for the Facebook sign-in wrapper: profiles, login from a local account file, friends and the invite dialog.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public delegate void OnFacebookLoggedIn(bool result);

public class FBprofile
{
	public string id, name, picture, score;
	public int rank;
	public Texture photo;
	public bool isMe;
	public Dictionary<int, string> scores = new Dictionary<int, string>();

	public FBprofile() { }
	public FBprofile(bool isMe) { this.isMe = isMe; }
	public static FBprofile FBUser(string id, string name, string picture) { return new FBprofile { id = id, name = name, picture = picture }; }
}

public class FacebookCore : MonoBehaviour
{
	/// <summary>Local account file {"id","name","picture","friends":[{"id","name"}]}; null or missing = nobody can sign in.</summary>
	public static string accountFilePath;
	public static FacebookCore instance;
	public string AppID;
	/// <summary>The signed-in player; null while nobody is logged in.</summary>
	public FBprofile me;
	List<string> friendIds = new List<string>();

	public static FacebookCore GetInstance() { return instance; }
	/// <summary>One sign-in for the whole game: the first instance stays across scenes, later ones remove themselves.</summary>
	protected virtual void Awake()
	{
		if (instance != null && instance != this) { Destroy(gameObject); return; }
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	public bool isLoggedIn() { return me != null; }

	public void Login(string permissions, OnFacebookLoggedIn callback)
	{
		Debug.Log("[facebook] Login " + permissions);
		if (me == null)
		{
			FBprofile p = null;
			List<string> friends = new List<string>();
			try
			{
				if (accountFilePath != null && File.Exists(accountFilePath))
				{
					JsonElement acc = JsonDocument.Parse(File.ReadAllText(accountFilePath)).RootElement;
					p = new FBprofile(true) { id = Str(acc, "id"), name = Str(acc, "name"), picture = Str(acc, "picture") };
					JsonElement list;
					if (acc.TryGetProperty("friends", out list) && list.ValueKind == JsonValueKind.Array)
						foreach (JsonElement f in list.EnumerateArray()) friends.Add(Str(f, "id"));
				}
			}
			catch (Exception e) { Debug.Log("[facebook] cannot read the account file: " + e.Message); p = null; }
			if (p == null)
			{
				Debug.Log("[facebook] Login failed: no account");
				if (callback != null) callback(false);
				return;
			}
			p.scores[0] = CloudScore.StoredScore(p.id).ToString();
			me = p;
			friendIds = friends;
			Debug.Log("[facebook] logged in as " + me.name + " (" + me.id + "), " + friends.Count + " friends");
		}
		OnLoggedIn(callback);
	}

	static string Str(JsonElement e, string key)
	{
		JsonElement v;
		return e.TryGetProperty(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";
	}

	protected virtual void OnLoggedIn(OnFacebookLoggedIn callback) { if (callback != null) callback(true); }

	public string[] GetFriendIDList() { return me == null ? new string[0] : friendIds.ToArray(); }

	/// <summary>Invite dialog: answers with the given ids, or (to == null) every friend, as if all were ticked.</summary>
	public void AppRequestPopup(string title, string message, string data, int maxRecipients, string[] to, Facebook.FacebookDelegate callback)
	{
		string text = me == null ? "{\"cancelled\":true}"
			: "{\"request\":\"" + DateTime.Now.Ticks + "\",\"to\":" + JsonSerializer.Serialize(to ?? friendIds.ToArray()) + "}";
		Debug.Log("[facebook] AppRequestPopup \"" + title + "\" " + message + " -> " + text);
		if (callback != null) callback(new FBResult(text));
	}
}
