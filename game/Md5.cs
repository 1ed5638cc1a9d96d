using System.Security.Cryptography;
using System.Text;

/// <summary>
/// MD5 of a string's UTF-8 bytes as 32 lowercase hex characters.
/// </summary>
public class Md5
{
	public static string Md5Sum(string strToEncrypt)
	{
		byte[] bytes = new UTF8Encoding().GetBytes(strToEncrypt);
		byte[] hashBytes = MD5.Create().ComputeHash(bytes);

		StringBuilder hashString = new StringBuilder(32);
		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString.Append(hashBytes[i].ToString("x2"));
		}
		return hashString.ToString();
	}
}
