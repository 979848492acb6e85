// Stand-in for the social utilities: profile picture download (no network) and the feedback mail (local outbox file).
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class SocialUtil
{
	/// <summary>Local outbox, one JSON line {from, to, subject, body} per mail; null = mails are only logged.</summary>
	public static string outboxFilePath;
	static SocialUtil inst;

	public static SocialUtil GetInstance() { return inst ?? (inst = new SocialUtil()); }

	/// <summary>Answers at once with a blank 1x1 texture and the caller's data.</summary>
	public void FetchImageFromURLAsync(string url, Action<Texture2D, string> callback, string data = "")
	{
		Debug.Log("[social] FetchImageFromURLAsync " + url);
		if (callback != null) callback(new Texture2D(1, 1), data);
	}

	/// <summary>Appends the mail (never the password) to the outbox.</summary>
	public bool SendMail(string user, string from, string password, string to, string subject, string body)
	{
		Debug.Log("[mail] SendMail " + from + " -> " + to + ": " + subject);
		if (outboxFilePath == null) return true;
		try { File.AppendAllText(outboxFilePath, JsonSerializer.Serialize(new { from, to, subject, body }) + "\n"); return true; }
		catch (Exception e) { Debug.Log("[mail] cannot write " + outboxFilePath + ": " + e.Message); return false; }
	}
}
