using System;
using System.Text;

/// <summary>
/// Obfuscates short stored values: the text is XORed with the key and kept as Base64.
/// </summary>
public static class EncDec {

	public static string Encrypt(string plain, string key) {
		return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(plain), key));
	}

	public static string Decrypt(string cipher, string key) {
		return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(cipher), key));
	}

	static byte[] Xor(byte[] data, string key) {
		byte[] k = Encoding.UTF8.GetBytes(key);
		for (int i = 0; i < data.Length; i++)
			data[i] ^= k[i % k.Length];
		return data;
	}
}
