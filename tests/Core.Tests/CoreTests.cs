using System;
using System.Data;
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
		public void MessageTextsFillTheirTags()
		{
			Assert.Equal("2 days 1 hour 5 sec", TimeSpanDisplayHelper.TimespanToDisplay(new TimeSpan(2, 1, 0, 5)));
		}
	}
}
