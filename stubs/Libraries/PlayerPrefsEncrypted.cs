// Small working replacement for PlayerPrefsEncrypted (third-party utility): PlayerPrefs with every value stored as AES-encrypted text.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class PlayerPrefsEncrypted
{
	const string Passphrase = "runner-prefs-passphrase";
	// 32 bytes of AES-256 key then 16 bytes of IV, derived from the passphrase.
	static readonly byte[] derived = Rfc2898DeriveBytes.Pbkdf2(Passphrase, Encoding.UTF8.GetBytes("PlayerPrefsEncrypted"), 1000, HashAlgorithmName.SHA256, 48);
	static readonly byte[] iv = derived[32..];
	static readonly Aes aes = CreateAes();

	static Aes CreateAes()
	{
		Aes a = Aes.Create();
		a.Key = derived[..32];
		return a;
	}

	static string Encrypt(string plain) => System.Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(plain ?? ""), iv));

	// Null when the key is missing or its text is not a value written by this class.
	static string Read(string key)
	{
		if (!PlayerPrefs.HasKey(key)) return null;
		try { return Encoding.UTF8.GetString(aes.DecryptCbc(System.Convert.FromBase64String(PlayerPrefs.GetString(key)), iv)); }
		catch (System.FormatException) { return null; }
		catch (CryptographicException) { return null; }
	}

	public static void SetString(string key, string value) { PlayerPrefs.SetString(key, Encrypt(value)); }
	public static void SetInt(string key, int value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }
	public static void SetFloat(string key, float value) { SetString(key, value.ToString("R", CultureInfo.InvariantCulture)); }

	public static string GetString(string key, string defaultValue = "") { return Read(key) ?? defaultValue; }

	public static int GetInt(string key, int defaultValue = 0)
	{
		int v;
		return int.TryParse(Read(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
	}

	public static float GetFloat(string key, float defaultValue = 0f)
	{
		float v;
		return float.TryParse(Read(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
	}

	public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
	public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(key); }
	public static void DeleteAll() { PlayerPrefs.DeleteAll(); }
	public static void Save() { PlayerPrefs.Save(); }
}
