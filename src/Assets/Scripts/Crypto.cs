/*
 * Encrypts strings with AES-256 in CBC mode, deriving each message's key by PBKDF2 (SHA-256,
 * 10,000 rounds) from the secret and that message's random IV, which serves as the salt;
 * decryption splits the IV back off to rebuild the same key.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class Crypto
{
	const int IvSize = 16;

	// AES with a key derived from the secret; the random IV is kept in front of the cipher text, all in Base64.
	public static string EncryptStringAES(string plainText, string sharedSecret)
	{
		using (Aes aes = Aes.Create())
		{
			byte[] iv = aes.IV;
			aes.Key = DeriveKey(sharedSecret, iv);
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), iv);
			// E.g. a 5-byte text pads to one 16-byte block, so 32 bytes in all and 44 Base64
			// characters.
			byte[] all = new byte[IvSize + cipher.Length];
			iv.CopyTo(all, 0);
			cipher.CopyTo(all, IvSize);
			return Convert.ToBase64String(all);
		}
	}

	public static string DecryptStringAES(string cipherText, string sharedSecret)
	{
		if (string.IsNullOrEmpty(cipherText))
			return string.Empty;

		byte[] all = Convert.FromBase64String(cipherText);
		byte[] iv = new byte[IvSize];
		Array.Copy(all, iv, IvSize);
		using (Aes aes = Aes.Create())
		{
			aes.Key = DeriveKey(sharedSecret, iv);
			return Encoding.UTF8.GetString(aes.DecryptCbc(new ReadOnlySpan<byte>(all, IvSize, all.Length - IvSize), iv));
		}
	}

	static byte[] DeriveKey(string sharedSecret, byte[] salt)
	{
		return Rfc2898DeriveBytes.Pbkdf2(sharedSecret, salt, 10000, HashAlgorithmName.SHA256, 32);
	}
}
