using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace JalvoTra.Framework.Awards
{
    /// <summary>
    /// Provides the appropriate methods and properties to handle awards
    /// </summary>
    public class AwardService : IAwardService
    {
        private static readonly ILog _logger = LogManager.GetLogger(typeof(AwardService));
        private readonly Security.IEncryption _encryption;
        private readonly Serialization.IBinarySerializer _serializer;
        private readonly IDictionary<string, Award> _awards;
        private readonly string _dataPath;
        private object _lock = new object();
        private Action<Award> CompleteEventInvoker = null;
        private Action<Award> ProgressUpdatedInvoker = null;

        /// <summary>
        /// Initializes a new instance of the AwardService class using the data path and password provided. This will 
        /// attempt to load any awards from the encrypted disk and deserialize the items into memory.
        /// </summary>
        /// <param name="dataPath">the path to the awards.enc file on disk which contains the serialized version of
        /// the award objects. If it does not exist, then no awards will loaded into memory when the service starts.</param>
        /// <param name="password">the password to the awards file. If the password is incorrect, then the awards will
        /// obviously fail to decrypt properly, resulting in the file being overwritten when the save method is called.</param>
        /// <param name="encryptionType">The type of encryption to use</param>
        public AwardService(string dataPath, string password, Security.EncryptionType encryptionType = Security.EncryptionType.AES256)
        {
            // validate input
            if (string.IsNullOrEmpty(dataPath))
            {
                // default to empty string to base the path from the application running directory
                dataPath = string.Empty;
            }

            if (string.IsNullOrEmpty(password))
            {
                throw new ArgumentNullException("password");
            }

            _logger.Info("Created instance of AwardService");

            _encryption = new Security.Encryption();
            _encryption.SetPassword(password, encryptionType);

            _serializer = new Serialization.BinarySerializer();
            _awards = new Dictionary<string, Award>();
            _dataPath = Path.Combine(dataPath, "awards.enc");
            _logger.Info("Set the path to the awards data to: {0}", _dataPath);

            _logger.Info("Loading the awards from local storage");
            // try loading the awards from file if it exists
            if (File.Exists(_dataPath))
            {
                _logger.Info("The awards.enc file already exists, loading cipher text into memory");
                var cipher = File.ReadAllText(_dataPath);
                var base64Value = string.Empty;
                if (_encryption.TryDecrypt(cipher, out base64Value) || TryDecryptDes64(password, encryptionType, cipher, out base64Value))
                {
                    _logger.Info("Decrypted the list of awards from the cipher text");
                    var bin = Convert.FromBase64String(base64Value);
                    _logger.Info("Converted the base64 into bytes");
                    _awards = _serializer.DeserializeDictionary<Award>(bin);
                    _logger.Info("Deserialized {0} awards", _awards.Count);
                }
                else
                {
                    _logger.Warn("Failed to decrypt the awards from the cipher text, awards will be overwritten on next save");
                }
            }
            else
            {
                _logger.Info("The awards.enc file does not exist");
            }
        }

        /// <summary>
        /// Attempts to read an awards file that was written with DES64 when another encryption type is configured
        /// </summary>
        private static bool TryDecryptDes64(string password, Security.EncryptionType encryptionType, string cipher, out string plainText)
        {
            plainText = string.Empty;
            if (encryptionType == Security.EncryptionType.DES64)
            {
                return false;
            }

            Security.IEncryption des64 = new Security.Encryption();
            des64.SetPassword(password, Security.EncryptionType.DES64);
            return des64.TryDecrypt(cipher, out plainText);
        }

        /// <summary>
        /// Event triggered when a user completes an award by updating the percentage to 100
        /// </summary>
        public event Action<Award> Complete
        {
            add
            {
                lock (_lock)
                {
                    CompleteEventInvoker += value;
                }
            }
            remove
            {
                lock (_lock)
                {
                    CompleteEventInvoker -= value;
                }
            }
        }

        /// <summary>
        /// Event triggered when a user updates the progress on an award
        /// </summary>
        public event Action<Award> ProgressUpdated
        {
            add
            {
                lock (_lock)
                {
                    ProgressUpdatedInvoker += value;
                }
            }
            remove
            {
                lock (_lock)
                {
                    ProgressUpdatedInvoker -= value;
                }
            }
        }

        /// <summary>
        /// Adds the award to the service, if an award with the same name exists, then the existing award will not be
        /// overwritten.
        /// </summary>
        /// <param name="award">The award to add</param>
        public void Add(Award award)
        {
            if (award == null)
            {
                throw new ArgumentNullException("award");
            }

            if (_awards.ContainsKey(award.Name))
            {
                _logger.Info("The award with the name {0} already exists", award.Name);
                return;
            }

            _logger.Info("The award with the name {0} does not exist, adding award", award.Name);
            _awards.Add(award.Name, award);
        }

        /// <summary>
        /// Updates the progress on the award, if the progress is equal to 100, then the complete event is raised.
        /// </summary>
        /// <param name="name">the name of the award to update</param>
        /// <param name="percent">the progress to update the award to</param>
        public void UpdateProgress(string name, int percent)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            if (_awards.ContainsKey(name))
            {
                _logger.Info("The award with the name {0} exists, updating progress", name);
                _awards[name].UpdateProgress(percent);
                if (_awards[name].Progress == 100)
                {
                    _logger.Info("The award with the name {0} is complete", name);
                    if (ProgressUpdatedInvoker != null)
                    {
                        ProgressUpdatedInvoker(_awards[name]);
                    }
                    if (CompleteEventInvoker != null)
                    {
                        CompleteEventInvoker(_awards[name]);
                    }
                }
                else if (ProgressUpdatedInvoker != null)
                {
                    ProgressUpdatedInvoker(_awards[name]);
                }
            }
            else
            {
                throw new InvalidOperationException("An award with that name does not exist");
            }
        }

        /// <summary>
        /// Attempts to search the list of awards for one with the name provided and return it if found. If not found, 
        /// then null will be returned.
        /// </summary>
        /// <param name="name">the name of the award to search for</param>
        /// <returns>the award if it is found, otherwise null</returns>
        public Award GetAward(string name)
        {
            if (string.IsNullOrEmpty(name) == false && _awards.ContainsKey(name))
            {
                _logger.Info("Found award with the name: {0}", name);
                return _awards[name];
            }

            _logger.Info("Failed to get award with the name: {0}", name);

            return null;
        }

        /// <summary>
        /// Gets a collection of awards that have not been reported to any backend service
        /// </summary>
        /// <returns>A collection of awards that need reporting</returns>
        public ICollection<Award> GetAwardsNotReported()
        {
            var notReported = new List<Award>();
            foreach (var award in _awards)
            {
                if (!award.Value.ProgressReported)
                {
                    notReported.Add(award.Value);
                }
            }

            return notReported;
        }

        /// <summary>
        /// Saves the awards in memory to the disk.
        /// </summary>
        public void Save()
        {
            lock (_lock)
            {
                if(_awards.Count > 0)
                {
                    // serialize the awards dictionary to a byte array
                    var bytes = _serializer.SerializeDictionary<Award>(_awards);
                    _logger.Info("Serialized the awards into byte array");

                    // convert to a base64 string for encrypting
                    var base64 = Convert.ToBase64String(bytes);
                    _logger.Info("Converted byte array into base64 string");

                    // encrypt the serialized value
                    var cipher = string.Empty;
                    if(_encryption.TryEncrypt(base64, out cipher))
                    {
                        _logger.Info("Encrypted the base64 string");
                        // write to the disk
                        File.WriteAllText(_dataPath, cipher);
                        _logger.Info("Encrypted data saved to disk");
                    }
                    else
                    {
                        Exception ex = new Exception("Failed to encrypt the awards data");
                        _logger.Error(ex);
                        throw ex;
                    }
                }
                else
                {
                    _logger.Info("There are no awards to save, skipping save");
                }
            }
        }
    }
}
