/*
 * Replaces legacy, reversibly encrypted user passwords with the hashed form produced by
 * PasswordHasher. RemoveEncryptDecrypt first decrypts the Azure AD client secret in the legacy
 * Metadata settings XML, then walks every non-group user and rewrites each password that is empty
 * or not yet hashed. Both steps decrypt with the same legacyPasswordCrypto instance. Each
 * rewritten user also gets a SHA-256 digest of the plain password in OldHashedPassword.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using Renraro;
using Renraro.Data;
using Renraro.Model;
using Renraro.PasswordUtil;
using Renraro.Security;
using Lorviro.DBInstaller.Data;
using Lorviro.DBInstaller.Models;

namespace Lorviro.DBInstaller
{
	public class PasswordToHashed
	{
		/// <summary>
		/// Shared cipher that reverses the legacy encryption of both user passwords and the Azure
		/// AD client secret.
		/// </summary>
		private static readonly Crypto legacyPasswordCrypto =
			new Crypto(Convert.FromBase64String("PLACEHOLDERKEYAAAAAAAAAAAAAAAAAA"), Convert.FromBase64String("PLACEHOLDEA="));

		public static void RemoveEncryptDecrypt(DbUtils dbu, DatabaseProperties dbProps)
		{
			// Settings are converted first because convertSettings acts only while some non-group
			// user still has a NULL OldHashedPassword, and the loop below fills that column in.
			convertSettings(dbu, dbProps);

			SqlBuilder sb = new SqlBuilder();
			sb.AppendLine("SELECT Id, Password FROM users WHERE IsGroup = 0");

			DataTable dt = new DataTable("Users");
			dbu.Fill(sb, dt);

			foreach (DataRow row in dt.Rows)
			{
				string userId = row.Field<string>("Id");
				string eValue = row.Field<string>("Password");
				HashedPassword hashedPassword = new HashedPassword(eValue);

				// A value that parses as a HashedPassword with a key part is already converted and
				// is skipped. An empty or NULL value is hashed as the empty string.
				if (string.IsNullOrEmpty(eValue) ||
					string.IsNullOrEmpty(hashedPassword.KeyBase64))
				{
					// Password wasn't in the database or is encrypted. Decrypt and hash it
					updatePassword(dbu, userId, eValue);
				}
			}
		}

		private static void updatePassword(DbUtils dbu, string userId, string encryptedPassword)
		{
			string decryptedPassword;
			// A value the legacy cipher cannot decrypt throws CryptographicException, which is
			// caught so the run does not abort. That user instead gets a random replacement: the
			// 32 hex characters of a GUID minus the first 20, leaving 12.
			try
			{
				decryptedPassword = string.IsNullOrEmpty(encryptedPassword) ? "" : decryptPassword(encryptedPassword);
			}
			catch (CryptographicException)
			{
#pragma warning disable CA5394 // Do not use insecure randomness
				decryptedPassword = Guid.NewGuid().ToString("N").Substring(20);
#pragma warning restore CA5394 // Do not use insecure randomness
			}

			SqlBuilder sb = new SqlBuilder();
			sb.AppendLine("UPDATE Users");
			sb.AppendLine("SET Password=@EncryptedPassword, OldHashedPassword=@OldHashedPassword");
			sb.AppendLine("WHERE ID = @UserID");
			sb.Parameters.AddWithValue(@"@UserID", userId);

			HashedPassword pw = PasswordHasher.Instance.HashPassword(decryptedPassword);
			sb.Parameters.AddWithValue(@"@EncryptedPassword", pw.AsSeparatedString());
			// OldHashedPassword holds a Base64 SHA-256 digest of the same plain text. Its non-NULL
			// value is also what convertSettings checks to see whether users are still
			// unconverted.
			sb.Parameters.AddWithValue(@"@OldHashedPassword", EncryptSHA256(decryptedPassword));

			dbu.ExecuteNonQuery(sb);
		}

		private static string decryptPassword(string value)
		{
			return legacyPasswordCrypto.DecryptFromBase64(value);
		}

		internal static string EncryptSHA256(string str)
		{
			using (SHA256 sha256 = SHA256.Create())
			{
				byte[] textBytes = Encoding.UTF8.GetBytes(str);
				byte[] hash = sha256.ComputeHash(textBytes);

				return Convert.ToBase64String(hash);
			}
		}

		private static void convertSettings(DbUtils dbu, DatabaseProperties dbProps)
		{
			SqlBuilder sb = new SqlBuilder();
			// An IF without ELSE returns no result set when no user is left unconverted.
			// ExecuteScalar then yields null and the method returns.
			sb.AppendLine("IF EXISTS( SELECT TOP(1) 1 FROM users WHERE IsGroup = 0 AND OldHashedPassword IS NULL ) SELECT 1");
			var result = dbu.ExecuteScalar(sb);

			if (result == null)
			{
				return;
			}

			string settings = dbu.ExecuteScalar(@"SELECT TOP(1) Settings from Metadata") as string;

			if (settings != null)
			{
				Settings59 settings59 = new Settings59(settings);

				if (settings59 != null)
				{
					// Only the client secret is decrypted; the other fields are copied unchanged,
					// and the whole settings XML is written back.
					if (settings59.ADIntegration?.AzureAD?.ClientSecret != null)
					{
						settings59.ADIntegration.AzureAD = new AzureADSettings59()
						{
							Active = settings59.ADIntegration.AzureAD.Active,
							ClientID = settings59.ADIntegration.AzureAD.ClientID,
							ClientSecret = decryptPassword(settings59.ADIntegration.AzureAD.ClientSecret),
							TenantID = settings59.ADIntegration.AzureAD.TenantID,
							SimpleIntegration = settings59.ADIntegration.AzureAD.SimpleIntegration,
							GroupPrefix = settings59.ADIntegration.AzureAD.GroupPrefix
						};

						SqlBuilder sbSave = new SqlBuilder(@"UPDATE Metadata SET Settings = @settings", 100);
						sbSave.Parameters.AddWithValue(@"settings", settings59.GetAsXDocument().ToString());
						dbu.ExecuteNonQuery(sbSave);
					}
				}
			}
		}
	}
}
