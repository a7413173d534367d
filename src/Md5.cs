using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Signs a score for the score server: the lowercase hex MD5 of the name, the score and the secret
/// key that the server also holds, sent as the add request's hash.
/// </summary>
public static class Md5
{
	public static string Sum(string text)
	{
		return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
	}
}
