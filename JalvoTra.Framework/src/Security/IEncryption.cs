namespace JalvoTra.Framework.Security
{
	public enum EncryptionType
	{
		DES64,
		AES128,
		AES192,
		AES256
	}

	public interface IEncryption
	{
		/// <summary>
		/// Set the password to use for encrypt and decrypt. This must be called before the Encrypt or Decrypt methods
		/// </summary>
		void SetPassword(string password, EncryptionType encryptionType = EncryptionType.AES256);

		/// <summary>
		/// Encrypt the text only returning a value of true or false if the encryption output was  successful or not
		/// </summary>
		bool TryEncrypt(string plainText, out string cipherText);

		/// <summary>
		/// Decrypt the text only returning a value of true or false if the decryption output was  successful or not
		/// </summary>
		bool TryDecrypt(string cipherText, out string plainText);

	}
}
