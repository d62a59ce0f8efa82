/*
 * Holds console settings in one shared CacheCommon object, reached through Instance and stored in
 * BARCache.dat under the base class's DatabasePath. Each property builds its key from its own
 * property expression, so getter and setter meet on the same entry, and it adds its default on the
 * first read. Load reads the file, decodes it with CryptoUtility and deserializes a whole new
 * Cache into the static field; Save does the reverse from that field. Each failure is logged and
 * rethrown as a DatabaseException whose code names the failing step.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

using Zalviria.BAR.Common.Caching;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Utilities;

namespace Zalviria.BAR.Console.Common.Caching
{
    public class Cache : CacheCommon
    {
        #region Private Fields

        private static Cache instance = null;

        #endregion Private Fields

        #region Private Constructors

        private Cache() : base("Zalviria.BAR.Console") { }

        #endregion Private Constructors

        #region Private Properties

        private string CacheFile
        {
            get { return Path.Combine(DatabasePath, "BARCache.dat"); }
        }

        #endregion Private Properties

        #region Public Properties

        public static Cache Instance
        {
            get
            {
                // Built lazily on first read. Load may later swap in another object, so callers
                // holding an old reference keep the old values and should read Instance again.
                if (instance == null)
                    instance = new Cache();

                return instance;
            }
        }

        #endregion Public Properties

        #region Database Properties

        /// <summary>
        /// The guide shipped beside the program, Sys\ConfigurationGuide.xml.
        /// </summary>
        [XmlIgnore]
        public string ConfigurationGuide
        {
            get
            {
                string key = BuildKey<string>(() => this.ConfigurationGuide);

                if (this.Contains(key) == false)
                {
                    // Resolved against the running program's folder, so the path follows wherever
                    // the program is started from.
                    string value = Path.Combine(Path.Combine(Application.StartupPath, "Sys"), "ConfigurationGuide.xml");
                    this.AddItem<string>(key, value);
                }

                return this.GetItem<string>(key);
            }
        }

        /// <summary>
        /// Index of the main window tab shown at start; 2 is the backup sets tab.
        /// </summary>
        public byte StartupPage
        {
            get
            {
                string key = BuildKey<byte>(() => this.StartupPage);

                if (this.Contains(key) == false)
                {
                    // A fresh cache opens on the backup sets tab, and so does a loaded one whose
                    // entries lack this key.
                    byte value = 2;
                    this.AddItem<byte>(key, value);
                }

                return this.GetItem<byte>(key);
            }
            set
            {
                string key = BuildKey<byte>(() => this.StartupPage);
                // Writes under the key the getter reads, so the next get returns this value
                // instead of the default.
                this.AddItem<byte>(key, value);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Replaces the singleton with the stored copy; a missing or unreadable file leaves the
        /// defaults.
        /// </summary>
        public void Load()
        {
            try
            {
                string encrypted;

                try
                {
                    // Any read failure, a missing file included, is turned into empty text. It
                    // then ends in the early return below rather than in the FileIOException
                    // branch.
                    encrypted = WinUtility.Read(this.CacheFile);
                }
                catch
                {
                    encrypted = String.Empty;
                }

                if (string.IsNullOrEmpty(encrypted))
                    return;

                string serialized = CryptoUtility.Decode(encrypted);
                Cache deserialized = WinUtility.Deserialize<Cache>(serialized);

                // A null result keeps the current instance, so the defaults survive an empty
                // deserialization.
                if (deserialized != null)
                    instance = deserialized;
            }
            catch (FileIOException ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1255, "Error loading cache.");
            }
            catch (DecryptionException ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1254, "Error decrypting cache.");
            }
            catch (DeserializationException ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1251, "Error deserializing cache.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1255, "Error loading cache.");
            }
        }

        /// <summary>
        /// Always serializes the static instance; call it on Instance.
        /// </summary>
        public void Save()
        {
            try
            {
                // Because the static field is written, calling Save on an object other than
                // Instance still stores the singleton's values into this object's CacheFile.
                string serialized = WinUtility.Serialize<Cache>(instance);
                string encrypted = CryptoUtility.Encode(serialized);
                WinUtility.Write(this.CacheFile, encrypted);
            }
            catch (SerializationException ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1252, "Error serializing cache.");
            }
            catch (EncryptionException ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1253, "Error encrypting cache.");
            }
            catch (FileIOException ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1256, "Error saving cache.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1256, "Error saving cache.");
            }
        }

        #endregion
    }
}
