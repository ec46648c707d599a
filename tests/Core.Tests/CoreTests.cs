using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using Renraro.Data;
using Renraro.PasswordUtil;
using Renraro.Security;
using Renraro.TimeSpanUtil;
using Xunit;

namespace Renraro.Tests
{
	public class CoreTests
	{
		[Fact]
		public void HashedPasswordVerifiesOnlyTheRightPassword()
		{
			HashedPassword hashed = PasswordHasher.Instance.HashPassword("Secret#42");
			var stored = new HashedPassword(hashed.AsSeparatedString());

			Assert.True(PasswordHasher.Instance.CheckPasswordAgainstKey("Secret#42", stored));
			Assert.False(PasswordHasher.Instance.CheckPasswordAgainstKey("Secret#43", stored));
		}

		[Fact]
		public void LegacyStoredPasswordHasNoKey()
		{
			Assert.Equal("", new HashedPassword("bGVnYWN5").KeyBase64);
		}

		[Fact]
		public void DataProtectionRoundTripsAndRejectsAlteredText()
		{
			string encrypted = DataProtection.Encrypt("client secret");

			Assert.NotEqual("client secret", encrypted);
			Assert.Equal("client secret", DataProtection.Decrypt(encrypted));

			byte[] bytes = Convert.FromBase64String(encrypted);
			bytes[bytes.Length - 1] ^= 1;
			Assert.Throws<CryptographicException>(() => DataProtection.Decrypt(Convert.ToBase64String(bytes)));
			Assert.False(DataProtection.IsEncrypted("plain text"));
		}

		[Fact]
		public void SqlBuilderParametersGoToTheCommand()
		{
			var sql = new SqlBuilder("SELECT * FROM Users WHERE Id = @Id");
			sql.AppendLine(" AND Name = @Name");
			sql.Parameters.AddWithValue("Id", 7);
			sql.Parameters.Add("@Name").Value = null;

			var command = new SqlCommand(sql.ToString());
			sql.Parameters.AddToCommand(command);

			Assert.Equal(7, command.Parameters["@Id"].Value);
			Assert.Equal(DBNull.Value, command.Parameters["@Name"].Value);
			Assert.Equal(2, command.Parameters.Count);
		}

		[Fact]
		public void FormsLoadTheirLayouts()
		{
			using (var layout = new Renraro.Win.Wizard.WizardLayout())
			using (var config = new Renraro.Admin.ClientConfig())
			{
				Assert.Equal("Next >", layout.Next.Text);
				Assert.Equal("Client Configuration", config.Text);
			}
		}

		private class MemorySettingsDb : SettingsDb
		{
			public readonly System.Collections.Generic.Dictionary<Renraro.Model.SettingType, string> Rows = new System.Collections.Generic.Dictionary<Renraro.Model.SettingType, string>();
			public MemorySettingsDb() : base(new RenraroConnectionStringSettings("Data Source=none")) { }
			protected override (string value, bool sensitive)? getRow(Renraro.Model.SettingType type, Guid? environmentId)
				=> Rows.TryGetValue(type, out var v) ? (v, IsSensitive(type)) : ((string, bool)?)null;
			protected override void upsert(Renraro.Model.SettingType type, Guid? environmentId, string value)
				=> Rows[type] = IsSensitive(type) ? DataProtection.Encrypt(value) : value;
		}

		[Fact]
		public void SettingsAreStoredByTypeAndSecretsEncrypted()
		{
			var db = new MemorySettingsDb();
			Assert.Null(db.Get<Renraro.Model.ClientApiSecret>());

			db.Save(new Renraro.Model.ClientApiSecret("k3y"));

			Assert.DoesNotContain("k3y", db.Rows[Renraro.Model.SettingType.ClientApiSecret]);
			Assert.Equal("k3y", db.Get<Renraro.Model.ClientApiSecret>().Key);
		}

		[Fact]
		public void MessageTextsFillTheirTags()
		{
			Assert.Equal("2 days 1 hour 5 sec", TimeSpanDisplayHelper.TimespanToDisplay(new TimeSpan(2, 1, 0, 5)));
		}
	}
}
