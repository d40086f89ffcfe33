using System;
using System.Security.Cryptography;
using System.Text;
using JalvoTra.Framework.Security;
using UnityEngine;

public class SecurePlayerPrefsException : Exception
{
  public SecurePlayerPrefsException(string message) : base(message) { }
}

/// <summary>
/// Standard PlayerPrefs but with encryption added
/// </summary>
public sealed class SecurePlayerPrefs
{
  private IEncryption _encryption;

  /// <summary>
  /// The constructor is private, so only the static _instance exists and every static method works
  /// through it.
  /// </summary>
  SecurePlayerPrefs()
  {
    _encryption = new Encryption();
  }

  /// <summary>
  /// The instance is created at type initialization. SetPassword sets the AES-256-CBC key on it,
  /// and every Encrypt and Decrypt call uses that key.
  /// </summary>
  private static readonly SecurePlayerPrefs _instance = new SecurePlayerPrefs();

  private string Encrypt(string text)
  {
    string encrypted;

    if (_instance._encryption.TryEncrypt(text, out encrypted))
    {
      return encrypted;
    }

    // A failed write logs and throws, so nothing is stored for that key.
    var exception = new SecurePlayerPrefsException("Failed to encrypt string");
    Debug.LogException(exception);
    throw exception;
  }

  private string Decrypt(string cipherText)
  {
    string decrypted;

    if (_instance._encryption.TryDecrypt(cipherText, out decrypted))
    {
      Debug.Log("Decrypted the cipher text");
      return decrypted;
    }

    // A failed read returns null, which makes the typed getters fall back to 0, false or
    // Guid.Empty.
    Debug.LogWarning("Failed to decrypt the cipher text");
    return null;
  }

  /// <summary>
  /// Set the password to encrypt/decrypt with
  /// </summary>
  public static void SetPassword(string password)
  {
    _instance._encryption.SetPassword(password, EncryptionType.AES256);
  }

  /// <summary>
  /// Get a string from playerprefs
  /// </summary>
  public static string GetString(string key)
  {
    if (HasKey(key))
    {
      // The stored value is cipher text under the hashed key. Decryption failure returns null even
      // though the key exists.
      return _instance.Decrypt(PlayerPrefs.GetString(_instance.HashKey(key)));
    }

    return null;
  }

  /// <summary>
  /// Get a string from playerprefs
  /// </summary>
  public static string GetString(string key, string defaultValue)
  {
    // The default is returned only for an absent key. A present key that fails to decrypt yields
    // null.
    if (HasKey(key))
    {
      return GetString(key);
    }

    return defaultValue;
  }

  /// <summary>
  /// Set a string into playerprefs
  /// </summary>
  public static void SetString(string key, string value)
  {
    if (HasKey(key))
    {
      PlayerPrefs.SetString(_instance.HashKey(key), _instance.Encrypt(value));
    }
    else
    {
        PlayerPrefs.SetString(_instance.HashKey(key), _instance.Encrypt(value));
    }
  }

  /// <summary>
  /// Set a guid into playerprefs
  /// </summary>
  public static void SetGuid(string key, Guid value)
  {
    // Format N is 32 hex digits without hyphens, which new Guid(string) parses back.
    SetString(key, value.ToString("N"));
  }

  /// <summary>
  /// Get a guid from playerprefs
  /// </summary>
  public static Guid GetGuid(string key)
  {
    var guid = GetString(key);

    if (!string.IsNullOrEmpty(guid))
    {
      try
      {
        // Malformed text is logged and read as Guid.Empty instead of throwing.
        return new Guid(guid);
      }
      catch (Exception ex)
      {
        Debug.LogWarning("Failed to parse the string into a Guid");
        Debug.LogException(ex);
      }
    }

    return Guid.Empty;
  }

  /// <summary>
  /// Get a guid from playerprefs
  /// </summary>
  public static Guid GetGuid(string key, Guid defaultValue)
  {
    if (HasKey(key))
    {
      return GetGuid(key);
    }

    return defaultValue;
  }

  /// <summary>
  /// Get a float from playerprefs
  /// </summary>
  public static float GetFloat(string key)
  {
    var value = GetString(key);

    if (!string.IsNullOrEmpty(value))
    {
      float aFloat;

      if (float.TryParse(value, out aFloat))
      {
        return aFloat;
      }
    }

    return 0f;
  }

  /// <summary>
  /// Get a float from playerprefs
  /// </summary>
  public static float GetFloat(string key, float defaultValue)
  {
    if (HasKey(key))
    {
      return GetFloat(key);
    }

    return defaultValue;
  }

  /// <summary>
  /// Set a float into playerprefs
  /// </summary>
  public static void SetFloat(string key, float value)
  {
    // The value is formatted with the current culture, and GetFloat parses it with the current
    // culture too.
    SetString(key, value.ToString());
  }

  /// <summary>
  /// Get an int from playerprefs
  /// </summary>
  public static int GetInt(string key)
  {
    var value = GetString(key);

    if (!string.IsNullOrEmpty(value))
    {
      int anInt;

      if (int.TryParse(value, out anInt))
      {
        return anInt;
      }
    }

    return 0;
  }

  /// <summary>
  /// Get an int from playerprefs
  /// </summary>
  public static int GetInt(string key, int defaultValue)
  {
    if (HasKey(key))
    {
      return GetInt(key);
    }

    return defaultValue;
  }

  /// <summary>
  /// Set an int into playerprefs
  /// </summary>
  public static void SetInt(string key, int value)
  {
    SetString(key, value.ToString());
  }

  /// <summary>
  /// Get a boolean from playerprefs
  /// </summary>
  public static bool GetBoolean(string key)
  {
    if (HasKey(key))
    {
      // SetBoolean stores 0 or 1. Any nonzero int reads as true, and unparsable text reads as
      // false.
      return Convert.ToBoolean(GetInt(key));
    }

    return false;
  }

  /// <summary>
  /// Get a boolean from playerprefs
  /// </summary>
  public static bool GetBoolean(string key, bool defaultValue)
  {
    if (HasKey(key))
    {
      return Convert.ToBoolean(GetInt(key));
    }

    return defaultValue;
  }

  /// <summary>
  /// Set a boolean into playerprefs
  /// </summary>
  public static void SetBoolean(string key, bool value)
  {
    SetInt(key, Convert.ToInt32(value));
  }

  /// <summary>
  /// Get a long from playerprefs
  /// </summary>
  public static long GetLong(string key)
  {
    var value = GetString(key);

    if (!string.IsNullOrEmpty(value))
    {
      long aLong;

      if (long.TryParse(value, out aLong))
      {
        return aLong;
      }
    }

    return 0L;
  }

  /// <summary>
  /// Get an long from playerprefs
  /// </summary>
  public static long GetLong(string key, long defaultValue)
  {
    if (HasKey(key))
    {
      return GetLong(key);
    }

    return defaultValue;
  }

  /// <summary>
  /// Writes all modified preferences to disk.
  /// </summary>
  public static void Save()
  {
    PlayerPrefs.Save();
  }

  /// <summary>
  /// Deletes all playerprefs.
  /// </summary>
  public static void DeleteAll()
  {
    // This clears every PlayerPrefs entry, including those not written through this class.
    PlayerPrefs.DeleteAll();
  }

  /// <summary>
  /// Deletes the key from playerprefs
  /// </summary>
  public static void DeleteKey(string key)
  {
    PlayerPrefs.DeleteKey(_instance.HashKey(key));
  }

  /// <summary>
  /// Returns true if playerprefs has the key
  /// </summary>
  public static bool HasKey(string key)
  {
    return PlayerPrefs.HasKey(_instance.HashKey(key));
  }

  /// <summary>
  /// Uses SHA256 to hash the key string
  /// </summary>
  private string HashKey(string key)
  {
    // Every public method hashes its key, so a null or empty key throws ArgumentNullException from
    // any of them.
    if (string.IsNullOrEmpty(key))
    {
      throw new ArgumentNullException("key");
    }

    var toBytes = Encoding.UTF8.GetBytes(key);

    using (HashAlgorithm algorithm = HashAlgorithm.Create("SHA256"))
    {
      // HashAlgorithm.Create returns null for an unrecognised algorithm name.
      if (algorithm == null)
      {
        throw new ArgumentException("Failed to hash key");
      }

      byte[] hashedBytes = algorithm.ComputeHash(toBytes);
      // SHA-256 yields 32 bytes, so every stored key is a 44-character Base64 string and the plain
      // key name never appears in PlayerPrefs.
      return Convert.ToBase64String(hashedBytes);
    }
  }
}
