// Stand-in: System.Security.Cryptography.AesGcm (members 006 DataProtection calls), over BouncyCastle's GcmBlockCipher.
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;

namespace System.Security.Cryptography
{
	public sealed class AesGcm : IDisposable
	{
		private readonly byte[] _key;
		private readonly int _tagSizeInBytes;

		public AesGcm(byte[] key, int tagSizeInBytes)
		{
			if (key == null) throw new ArgumentNullException(nameof(key));
			if (key.Length != 16 && key.Length != 24 && key.Length != 32) throw new CryptographicException("Specified key is not a valid size for this algorithm.");
			if (tagSizeInBytes < 12 || tagSizeInBytes > 16) throw new ArgumentException("The specified tag is not a valid size for this algorithm.", nameof(tagSizeInBytes));
			_key = (byte[])key.Clone();
			_tagSizeInBytes = tagSizeInBytes;
		}

		public void Encrypt(byte[] nonce, byte[] plaintext, byte[] ciphertext, byte[] tag)
		{
			// Unlike .NET's AesGcm, which accepts only 12-byte nonces and throws otherwise, this
			// stub does not check the nonce length.
			checkSizes(plaintext.Length, ciphertext.Length, tag.Length);
			byte[] output = run(true, nonce, plaintext);
			Buffer.BlockCopy(output, 0, ciphertext, 0, plaintext.Length);
			Buffer.BlockCopy(output, plaintext.Length, tag, 0, _tagSizeInBytes);
		}

		/// <summary>
		/// Throws CryptographicException when the tag does not match (wrong key, or altered data).
		/// </summary>
		public void Decrypt(byte[] nonce, byte[] ciphertext, byte[] tag, byte[] plaintext)
		{
			checkSizes(plaintext.Length, ciphertext.Length, tag.Length);
			byte[] input = new byte[ciphertext.Length + tag.Length];
			Buffer.BlockCopy(ciphertext, 0, input, 0, ciphertext.Length);
			Buffer.BlockCopy(tag, 0, input, ciphertext.Length, tag.Length);
			byte[] output;
			try
			{
				output = run(false, nonce, input);
			}
			catch (InvalidCipherTextException ex)
			{
				// On a tag mismatch this stub leaves plaintext untouched, whereas .NET's AesGcm
				// clears it before throwing.
				throw new CryptographicException("The computed authentication tag did not match the input authentication tag.", ex);
			}
			Buffer.BlockCopy(output, 0, plaintext, 0, output.Length);
		}

		private byte[] run(bool forEncryption, byte[] nonce, byte[] input)
		{
			var cipher = new GcmBlockCipher(new AesEngine());
			cipher.Init(forEncryption, new AeadParameters(new KeyParameter(_key), _tagSizeInBytes * 8, nonce));
			byte[] output = new byte[cipher.GetOutputSize(input.Length)];
			int length = cipher.ProcessBytes(input, 0, input.Length, output, 0);
			cipher.DoFinal(output, length);
			return output;
		}

		private void checkSizes(int plaintextLength, int ciphertextLength, int tagLength)
		{
			if (plaintextLength != ciphertextLength) throw new ArgumentException("Plaintext and ciphertext must have the same length.");
			if (tagLength != _tagSizeInBytes) throw new ArgumentException("The specified tag is not a valid size for this algorithm.", "tag");
		}

		public void Dispose()
		{
			Array.Clear(_key, 0, _key.Length);
		}
	}
}
