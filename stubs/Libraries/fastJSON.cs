// Small working replacement for the fastJSON JsonParser (third-party JSON decoder), parsing handed on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace fastJSON
{
	public static class JsonParser
	{
		/// <summary>Objects as Dictionary&lt;string, object&gt;, arrays as ArrayList, numbers as double,
		/// true/false as bool; null and success false on invalid JSON.</summary>
		public static object JsonDecode(string json, ref bool success)
		{
			success = false;
			if (json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json.TrimStart('\uFEFF')))
				{
					object result = Convert(doc.RootElement);
					success = true;
					return result;
				}
			}
			catch (JsonException) { return null; }
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Convert(p.Value);
					return d;
				case JsonValueKind.Array:
					var a = new ArrayList();
					foreach (JsonElement i in e.EnumerateArray()) a.Add(Convert(i));
					return a;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
