// Plain stand-in for the Facebook SDK for Unity (old 5.x/6.x API): FB.Feed writes the post to a local file and answers at once.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);
}

/// <summary>Result of an SDK call: raw JSON text, and Error (null on success).</summary>
public class FBResult
{
	public FBResult(string text, string error = null) { Text = text; Error = error; }
	public string Text { get; private set; }
	public string Error { get; private set; }
}

public static class FB
{
	/// <summary>File that receives one JSON line per feed post (set by the host; null = no file).</summary>
	public static string feedFilePath;

	static int posts;

	/// <summary>Posts to the feed: appends the post to feedFilePath and answers {"id":"post_N"}.</summary>
	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "",
		string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "",
		string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null,
		Facebook.FacebookDelegate callback = null)
	{
		string path = feedFilePath;
		if (path != null && File.Exists(path)) posts = System.Math.Max(posts, File.ReadAllLines(path).Length);
		string id = "post_" + (++posts);
		if (path != null)
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			Directory.CreateDirectory(dir);
			File.AppendAllText(path, JsonSerializer.Serialize(new Dictionary<string, object> {
				["id"] = id, ["toId"] = toId, ["link"] = link, ["linkName"] = linkName,
				["linkCaption"] = linkCaption, ["linkDescription"] = linkDescription, ["picture"] = picture,
				["mediaSource"] = mediaSource, ["actionName"] = actionName, ["actionLink"] = actionLink,
				["reference"] = reference, ["properties"] = properties,
			}) + "\n");
		}
		if (callback != null) callback(new FBResult("{\"id\":\"" + id + "\"}"));
	}
}
