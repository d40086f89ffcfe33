using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace JalvoTra.Framework.Security
{
	public class Encryption : IEncryption
	{
		private const int Iterations = 10000;
		private const int SaltLength = 32;

		private string _password;
		private EncryptionType _encryptionType;

		public void SetPassword(string password, EncryptionType encryptionType = EncryptionType.AES256)
		{
			if (string.IsNullOrEmpty(password))
				throw new ArgumentNullException("password");

			_password = password;
			_encryptionType = encryptionType;
		}

		/// Encrypt the text and only return a boolean depending on if it was successful or not
		public bool TryEncrypt(string plainText, out string cipherText)
		{
			try
			{
				if (_encryptionType == EncryptionType.DES64)
				{
					cipherText = this.EncryptDES(plainText);
					return true;
				}

				cipherText = this.EncryptAES(plainText);
				return true;
			}
			catch
			{
				cipherText = string.Empty;
				return false;
			}
		}

		private string EncryptDES(string plainText)
		{
			if (string.IsNullOrEmpty(plainText))
				throw new ArgumentNullException("plainText");
			if (string.IsNullOrEmpty(_password))
				throw new System.InvalidOperationException("The password must be set with a call to SetPassword before encrypting or decrypting");

			var rawBytes = Encoding.UTF8.GetBytes(plainText);

			// Create the DES provider to generate the IV
			var des = new DESCryptoServiceProvider();
			des.GenerateIV();
			var iv = des.IV;

			// Generate salt and derived key
			var salt = this.GetUniqueString(SaltLength);
			var derivedKey = this.GenerateKeyFromPasswordAndSalt(_password, salt);

			using (des)
			using (var memoryStream = new MemoryStream())
			using (var cryptoStream = new CryptoStream(memoryStream, des.CreateEncryptor(derivedKey, iv), CryptoStreamMode.Write))
			{
				cryptoStream.Write(rawBytes, 0, rawBytes.Length);
				cryptoStream.FlushFinalBlock();

				// Get bytes as all bytes
				memoryStream.Position = 0;
				var encryptedBytes = new byte[memoryStream.Length];
				memoryStream.Read(encryptedBytes, 0, encryptedBytes.Length);


				// Copy iv and encrypted bytes of plain text to single array for appending to byte array size= iv length + encrypted bytes length
				var combinedBytes = new byte[encryptedBytes.Length + iv.Length];
				Buffer.BlockCopy(iv, 0, combinedBytes, 0, iv.Length);
				Buffer.BlockCopy(encryptedBytes, 0, combinedBytes, iv.Length, encryptedBytes.Length);

				// Concatenate salt and encrypted bytes (as salt is fixed length we know the first 32 characters are salt)
				return salt + Convert.ToBase64String(combinedBytes);
			}
		}

		private string EncryptAES(string plainText)
		{
			if (string.IsNullOrEmpty(plainText))
				throw new ArgumentNullException("plainText");
			if (string.IsNullOrEmpty(_password))
				throw new System.InvalidOperationException("The password must be set with a call to SetPassword before encrypting or decrypting");
			
			var rawBytes = Encoding.UTF8.GetBytes(plainText);

			using (var rij = new RijndaelManaged())
			using (var memoryStream = new MemoryStream())
			{
				rij.GenerateIV();
				var iv = rij.IV;

				// Generate salt and derived key
				var salt = this.GetUniqueString(SaltLength);
				var derivedKey = this.GenerateKeyFromPasswordAndSalt(_password, salt);

				var encryptor = rij.CreateEncryptor(derivedKey, iv);

				using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
				{
					cryptoStream.Write(rawBytes, 0, rawBytes.Length);
					cryptoStream.FlushFinalBlock();

					// Get bytes as all bytes
					memoryStream.Position = 0;
					var encryptedBytes = new byte[memoryStream.Length];
					memoryStream.Read(encryptedBytes, 0, encryptedBytes.Length);


					// Copy iv and encrypted bytes of plain text to single array for appending to byte array size= iv length + encrypted bytes length
					var combinedBytes = new byte[encryptedBytes.Length + iv.Length];
					Buffer.BlockCopy(iv, 0, combinedBytes, 0, iv.Length);
					Buffer.BlockCopy(encryptedBytes, 0, combinedBytes, iv.Length, encryptedBytes.Length);

					// Concatenate salt and encrypted bytes (as salt is fixed length we know the first 32 characters are salt)
					return salt + Convert.ToBase64String(combinedBytes);
				}
			}
		}

		/// Decrypt the text and only return a boolean depending on if it was successful or not
		public bool TryDecrypt(string cipherText, out string plainText)
		{
			try
			{
				if (_encryptionType == EncryptionType.DES64)
				{
					plainText = this.DecryptDES(cipherText);
					return true;
				}

				plainText = this.DecryptAES(cipherText);
				return true;
			}
			catch
			{
				plainText = string.Empty;
				return false;
			}
		}

		private string DecryptDES(string cipherText)
		{
			if (string.IsNullOrEmpty(cipherText))
				throw new ArgumentNullException("cipherText");

			// Get salt form cipher text as we know first 32 characters of cipher text carry salt
			var salt = cipherText.Substring(0, SaltLength);
			// Generate key for salt and password
			var derivedKey = this.GenerateKeyFromPasswordAndSalt(_password, salt);

			var textWithoutSalt = cipherText.Substring(SaltLength, cipherText.Length - SaltLength);


			var des = new DESCryptoServiceProvider();

			using (des)
			using (var memoryStream = new MemoryStream())
			{
				var cipherBytes = Convert.FromBase64String(textWithoutSalt);
				var ivBytes = new byte[des.IV.Length];
				var encryptedBytes = cipherBytes.Length - ivBytes.Length;

				var encryptedData = new byte[encryptedBytes];

				Buffer.BlockCopy(cipherBytes, 0, ivBytes, 0, ivBytes.Length);
				Buffer.BlockCopy(cipherBytes, ivBytes.Length, encryptedData, 0, encryptedBytes);

				var crypt = des.CreateDecryptor(derivedKey, ivBytes);

				using (var cryptoStream = new CryptoStream(memoryStream, crypt, CryptoStreamMode.Write))
				{
					cryptoStream.Write(encryptedData, 0, encryptedData.Length);
					cryptoStream.FlushFinalBlock();

					memoryStream.Position = 0;
					var plainTextBytes = new byte[memoryStream.Length];
					memoryStream.Read(plainTextBytes, 0, plainTextBytes.Length);

					return Encoding.UTF8.GetString(plainTextBytes);
				}
			}
		}

		private string DecryptAES(string cipherText)
		{
			if (string.IsNullOrEmpty(cipherText))
				throw new ArgumentNullException("cipherText");

			// Get salt form cipher text as we know first 32 characters of cipher text carry salt
			var salt = cipherText.Substring(0, SaltLength);
			// Generate key for salt and password
			var derivedKey = this.GenerateKeyFromPasswordAndSalt(_password, salt);

			var textWithoutSalt = cipherText.Substring(SaltLength, cipherText.Length - SaltLength);

			using (var rij = new RijndaelManaged())
			using (var memoryStream = new MemoryStream())
			{
				var cipherBytes = Convert.FromBase64String(textWithoutSalt);
				var ivBytes = new byte[16];
				var encryptedBytes = cipherBytes.Length - ivBytes.Length;

				var encryptedData = new byte[encryptedBytes];

				Buffer.BlockCopy(cipherBytes, 0, ivBytes, 0, ivBytes.Length);
				Buffer.BlockCopy(cipherBytes, ivBytes.Length, encryptedData, 0, encryptedBytes);

				var crypt = rij.CreateDecryptor(derivedKey, ivBytes);

				using (var cryptoStream = new CryptoStream(memoryStream, crypt, CryptoStreamMode.Write))
				{
					cryptoStream.Write(encryptedData, 0, encryptedData.Length);
					cryptoStream.FlushFinalBlock();

					memoryStream.Position = 0;
					var plainTextBytes = new byte[memoryStream.Length];
					memoryStream.Read(plainTextBytes, 0, plainTextBytes.Length);

					return Encoding.UTF8.GetString(plainTextBytes);
				}
			}
		}

		/// <summary>
		/// Generate a random string of specified length.
		/// </summary>
		/// <param name="length">length in characters of the random string to generate</param>
		/// <returns>Random string</returns>
		private string GetUniqueString(int length)
		{
			if (length <= 0)
				throw new ArgumentOutOfRangeException("length must be greater than 0");

			// get RNG and fill with random bytes
			var randomSalt = new byte[length];
			using (var random = new RNGCryptoServiceProvider())
				random.GetBytes(randomSalt);

			// Convert bytes to base64 and remove characters that cause URL issues
			var saltString = Convert.ToBase64String(randomSalt);
			var urlSafeSaltString = saltString.Replace("+", string.Empty).Replace("/", string.Empty).Replace("=", string.Empty);

			// build string so length is required length
			var salt = urlSafeSaltString.Substring(0, length);
			return salt;
		}

		/// <summary>
		/// Derive a key from the password and salt with the size required by the current encryption type
		/// </summary>
		/// <param name="password">password to generate byte content for</param>
		/// <param name="salt">salt</param>
		/// <returns>array of bytes</returns>
		private byte[] GenerateKeyFromPasswordAndSalt(string password, string salt)
		{
			var saltBytes = Encoding.UTF8.GetBytes(salt);

			var k = new Rfc2898DeriveBytes(password, saltBytes, Iterations);

			if (this._encryptionType == EncryptionType.AES256)
				return k.GetBytes(32);
			if (this._encryptionType == EncryptionType.AES192)
				return k.GetBytes(24);
			if (this._encryptionType == EncryptionType.AES128)
				return k.GetBytes(16);
			if (this._encryptionType == EncryptionType.DES64)
				return k.GetBytes(8);

			throw new NotImplementedException("Cant generate a key for the specified EncryptionType");
		}
	}
}
