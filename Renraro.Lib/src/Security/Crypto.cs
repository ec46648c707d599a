using System;
using System.Security.Cryptography;
using System.Text;

namespace Renraro.Security
{
	/// <summary>
	/// Reversible encryption of texts with a fixed key and IV (Triple DES, CBC, PKCS7; text as
	/// UTF-8; cipher text as base64).
	/// </summary>
	public class Crypto
	{
		private readonly byte[] _key;
		private readonly byte[] _iv;

		public Crypto(byte[] key, byte[] iv)
		{
			_key = key;
			_iv = iv;
		}

		public string EncryptToBase64(string text)
		{
			using (var tripleDes = TripleDES.Create())
			using (var encryptor = tripleDes.CreateEncryptor(_key, _iv))
			{
				byte[] plain = Encoding.UTF8.GetBytes(text);
				return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
			}
		}

		public string DecryptFromBase64(string base64)
		{
			using (var tripleDes = TripleDES.Create())
			using (var decryptor = tripleDes.CreateDecryptor(_key, _iv))
			{
				byte[] cipher = Convert.FromBase64String(base64);
				return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
			}
		}
	}
}
