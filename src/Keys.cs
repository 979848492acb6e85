/*
 * Wraps PlayerPrefsEncrypted with a registry of every key the game has touched, holding each key's
 * type and last value, so the whole set can be turned into one string and synced with the cloud
 * through CloudScore. The registry loads lazily on the first Get, Set or Delete from the "Keys
 * List" pref, which stores only names and types; the values are then read back through the typed
 * getters. Set and Delete write the pref first through Refresh and then store it, and they also
 * rewrite the stored list. ParsePrefs goes the other way: it writes cloud values into the prefs
 * and the registry, then reloads GlobalData.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class Keys
{
	private enum Action
	{
		Set,
		Get,
		Delete,
		Event
	};
	
	/// <summary>
	/// One registry entry: the pref name, its value as invariant-culture text, and the type used to
	/// parse that text back.
	/// </summary>
	private class Key
	{
		public string key;
		public string value;
		public Keys.Key.Type type;

		/// <summary>
		/// Joins the fields with '|' and the type as its enum number (Int 0, Float 1, String 2),
		/// e.g. key "coins", value "150", Int gives "coins|150|0".
		/// </summary>
		public string serialize()
		{
			return key + "|" + value + "|" + (int)type;
		}
		public static Key deserialize(string data)
		{
			string[] subs = data.Split("|".ToCharArray());
			// Any text that does not split into exactly three parts is rejected with null, and
			// ParsePrefs skips it.
			if(subs.Length != 3)
				return null;
			return new Key() {key = subs[0], type = (Type)int.Parse(subs[2]), value = subs[1]};
		}
		public enum Type
		{
			Int,
			Float,
			String
		};
	};

	static bool keys_loaded = false;

	static string delimiter = ";";
	static string delimiter2 = "|";
	static Dictionary<string, Key> keys = new Dictionary<string, Key>();

	public static void SetInt(string key, int value)
	{
		Refresh(key, Keys.Key.Type.Int, value.ToString(CultureInfo.InvariantCulture), Keys.Action.Set);
		PlayerPrefsEncrypted.SetInt(key, value);
	}
	
	public static int GetInt(string key)
	{
		int value = PlayerPrefsEncrypted.GetInt(key, 0);
		Refresh(key, Keys.Key.Type.Int, value.ToString(CultureInfo.InvariantCulture), Keys.Action.Get);
		return value;
	}
	
	public static int GetInt(string key, int default_value)
	{
		int value = PlayerPrefsEncrypted.GetInt(key, default_value);
		Refresh(key, Keys.Key.Type.Int, value.ToString(CultureInfo.InvariantCulture), Keys.Action.Get);
		return value;
	}
	
	public static void SetFloat(string key, float value)
	{
		Refresh(key, Keys.Key.Type.Float, value.ToString(CultureInfo.InvariantCulture), Keys.Action.Set);
		PlayerPrefsEncrypted.SetFloat(key, value);
	}
	
	public static float GetFloat(string key)
	{
		float value = PlayerPrefsEncrypted.GetFloat(key, 0);
		Refresh(key, Keys.Key.Type.Float, value.ToString(CultureInfo.InvariantCulture), Keys.Action.Get);
		return value;
	}
	
	public static float GetFloat(string key, float default_value)
	{
		float value = PlayerPrefsEncrypted.GetFloat(key, default_value);
		Refresh(key, Keys.Key.Type.Float, value.ToString(CultureInfo.InvariantCulture), Keys.Action.Get);
		return value;
	}
	
	public static void SetString(string key, string value)
	{
		Refresh(key, Keys.Key.Type.String, value, Keys.Action.Set);
		PlayerPrefsEncrypted.SetString(key, value);
	}
	
	public static string GetString(string key)
	{
		string value = PlayerPrefsEncrypted.GetString(key, string.Empty);
		Refresh(key, Keys.Key.Type.String, value, Keys.Action.Get);
		return value;
	}
	
	public static string GetString(string key, string default_value)
	{
		string value = PlayerPrefsEncrypted.GetString(key, default_value);
		Refresh(key, Keys.Key.Type.String, value, Keys.Action.Get);
		return value;
	}
	
	public static bool HasKey(string key)
	{
		return PlayerPrefsEncrypted.HasKey(key);
	}

	public static void DeleteKey(string key)
	{
		Refresh(key, Keys.Key.Type.String, string.Empty, Keys.Action.Delete);
		PlayerPrefsEncrypted.DeleteKey(key);
	}

	/// <summary>
	/// The registry is replaced rather than reloaded, and keys_loaded stays true, so later calls
	/// start from an empty registry.
	/// </summary>
	public static void DeleteAll()
	{
		keys = new Dictionary<string, Key>();
		PlayerPrefsEncrypted.DeleteAll();
	}

	public static void Save()
	{
		PlayerPrefsEncrypted.Save();
	}

	/// <summary>
	/// Stored as key;type;key;type with no trailing delimiter; an empty registry removes the stored
	/// list.
	/// </summary>
	static void StoreKeys()
	{
		string value = string.Empty;
		int i = 0;
		// Example: entries coins (Int) and speed (Float) give "coins;0;speed;1".
		foreach(string k in keys.Keys)
		{
			Key key = keys[k];
			i++;
			value += key.key + delimiter;
			value += (int)key.type;
			if(i != keys.Count) 
				value += delimiter;
		}
		if(value == string.Empty)
		{
			PlayerPrefsEncrypted.DeleteKey("Keys List");
			return;
		}
		PlayerPrefsEncrypted.SetString("Keys List", value);
	}

	static void LoadKeys()
	{
		// Set before reading, because the Get calls below go through Refresh, which would call
		// LoadKeys again while the flag was still false.
		keys_loaded = true;
		if(PlayerPrefsEncrypted.HasKey("Keys List"))
		{
			string value = PlayerPrefsEncrypted.GetString("Keys List", string.Empty);
			string[] subs = value.Split(delimiter.ToCharArray());

			// The list holds name/type pairs, so the index steps by two; "coins;0;speed;1" gives i
			// = 0 and 2.
			for(int i = 0; i < subs.Length; i += 2)
			{
				Key key = new Key();
				key.key = subs[i];
				key.type = (Key.Type)int.Parse(subs[i + 1]);

				if(!keys.ContainsKey(key.key))
					keys[key.key] = key;

				// The typed Get reads the stored pref and, through Refresh, puts that value into
				// the registry entry just added.
				switch(key.type)
				{
				case Key.Type.Int: GetInt(key.key); break;
				case Key.Type.Float: GetFloat(key.key); break;
				case Key.Type.String: GetString(key.key); break;
				}
			}
		}


	}
	
	/// <summary>
	/// Any Get or Set records the key and a Delete removes it, so a key read once with its default
	/// is later serialized and synced too.
	/// </summary>
	static void Refresh(string key, Key.Type type, string value, Keys.Action action)
	{

		// Every public Get, Set and Delete passes through here, so the first of them triggers the
		// lazy load.
		if(!keys_loaded)
		{
			LoadKeys();
			keys_loaded = true;
		}

		bool found = false;
		// Starts as an empty Key whose key is null, so the removal below runs only when a Delete
		// matched an entry; removing after the loop avoids changing the dictionary while foreach
		// enumerates it.
		Key deleted = new Key();
		foreach(string k in keys.Keys)
		{
			
			Key _key = keys[k];
			if(_key.key == key)
			{
				// The type goes with the value, so a key read as a float and later written as text
				// (DOUBLE_COINS_TIME) serializes as text and parses back.
				_key.value = value;
				_key.type = type;
				found = true;
				if(action == Keys.Action.Delete)
					deleted = _key;
				break;
			}
		}
		if(deleted.key != null)
			keys.Remove(deleted.key);

		// A key seen for the first time is added with its current value, unless the call is a
		// Delete.
		if(!found && action != Keys.Action.Delete)
		{
			Key nkey = new Key();
			nkey.key = key;
			nkey.type = type;
			nkey.value = value;
			if(!keys.ContainsKey(nkey.key))
				keys[nkey.key] = nkey;
		}

		// Get only changes the registry in memory; the stored list catches up at the next Set or
		// Delete.
		if(action == Keys.Action.Set || action == Keys.Action.Delete)
			StoreKeys();
	}

	/// <summary>
	/// The logged-in player's prefs saved in the cloud are merged in; nothing happens while nobody
	/// is logged in.
	/// </summary>
	public static void LoadCloudState(){
		string serial = CloudScore.GetInstance().GetCloudPrefs();
		if(serial != null)
			ParsePrefs(serial, false);
	}

	public static void SaveCloudState(){
		// Sends the whole registry, including keys that were only read with their defaults.
		CloudScore.GetInstance().ResolveToCloud(SerializePrefs());
	}

	public static string SerializePrefs()
	{
		string data = string.Empty;
		foreach(string k in keys.Keys)
		{
			Key key = keys[k];
			// Entries are joined with ';' and no trailing delimiter, e.g.
			// "coins|150|0;speed|1.5|1".
			if(data != string.Empty) 
				data += delimiter;
			
			data += key.serialize();
		}

		return data;


	}

	public static void ParsePrefs(string serial, bool conflict)
	{
		string[] subs = serial.Split(delimiter.ToCharArray());
		foreach(string sub in subs)
		{
			Key key = Key.deserialize(sub);
			if(key == null)
				continue;

			// The cloud entry replaces any local entry with the same name, so the cloud value
			// wins.
			keys[key.key] = key;

			switch(key.type)
			{
			// Parsing with the invariant culture matches the invariant ToString used when values
			// were recorded, so "1.5" reads back the same on any device locale.
			case Key.Type.Int: PlayerPrefsEncrypted.SetInt(key.key, int.Parse(key.value, CultureInfo.InvariantCulture)); break;
			case Key.Type.Float: PlayerPrefsEncrypted.SetFloat(key.key, float.Parse(key.value, CultureInfo.InvariantCulture)); break;
			case Key.Type.String: PlayerPrefsEncrypted.SetString(key.key, key.value); break;
			}
		}
		PlayerPrefsEncrypted.Save();
		// After a conflict the merged local set is pushed back, so the cloud copy holds the same
		// values as this device.
		if(conflict)
		{
			CloudScore.GetInstance().ResolveToCloud(SerializePrefs());
		}

		// Runs after Save so the game state is rebuilt from the prefs just written.
		GlobalData.LoadState();
	}

}
