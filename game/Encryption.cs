using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Symmetric cipher for the web-service payloads: AES-CBC with a key hashed from Globals.privateServerData,
/// a fresh IV in front of the cipher text, all in Base64. Both sides must hold the same key.
/// </summary>
public class Encryption
{
	public static string EncryptString(string plainText)
	{
		using (Aes aes = CreateAes())
		{
			aes.GenerateIV();
			using (MemoryStream ms = new MemoryStream())
			{
				ms.Write(aes.IV, 0, aes.IV.Length);
				using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
				{
					byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
					cs.Write(plainBytes, 0, plainBytes.Length);
				}
				return Convert.ToBase64String(ms.ToArray());
			}
		}
	}

	public static string DecryptString(string cipherText)
	{
		byte[] data = Convert.FromBase64String(cipherText);
		using (Aes aes = CreateAes())
		{
			byte[] iv = new byte[aes.BlockSize / 8];
			Array.Copy(data, iv, iv.Length);
			aes.IV = iv;
			using (MemoryStream ms = new MemoryStream())
			{
				using (CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write))
				{
					cs.Write(data, iv.Length, data.Length - iv.Length);
				}
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}
	}

	private static Aes CreateAes()
	{
		Aes aes = Aes.Create();
		aes.Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(Globals.privateServerData));
		return aes;
	}
}
