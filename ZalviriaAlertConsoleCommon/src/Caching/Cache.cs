/*
 * Keeps one process-wide cache of console settings. Each value is stored under a key built from an
 * expression naming its property, and a default is added the first time a missing key is read.
 * Load reads the cache file, decodes it, deserializes it and swaps the shared instance for the
 * result. Save serializes the shared instance, encodes it and writes it to the same file. Each
 * stage's failure is logged and rethrown as a DatabaseException carrying a stage-specific code.
 * Code should re-read Instance after Load instead of keeping an older reference.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Xml.Serialization;

using Zalviria.Alert.Common.Caching;
using Zalviria.Logging;
using Zalviria.Win.Core;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Utilities;

namespace Zalviria.Alert.Console.Common.Caching
{
    /// <summary>
    /// The private constructor means callers reach the cache only through Instance or a Load that
    /// replaces it.
    /// </summary>
    public class Cache : CacheCommon
    {
        #region Private Fields

        /// <summary>
        /// This is null until Instance is first read, and Load reassigns it.
        /// </summary>
        private static Cache instance = null;

        #endregion Private Fields

        #region Private Constructors

        private Cache() : base("Zalviria.Alert.Console") { }

        #endregion Private Constructors

        #region Private Properties

        private string CacheFile
        {
            // The file name is appended to DatabasePath with a backslash, so a base path of
            // C:\Data gives C:\Data\AlertCache.dat.
            get { return DatabasePath + @"\AlertCache.dat"; }
        }

        #endregion Private Properties

        #region Public Properties

        public static Cache Instance
        {
            get
            {
                // The cache is created on first access, and every later read returns that object
                // until Load replaces it.
                if ( instance == null )
                    instance = new Cache();

                return instance;
            }
        }

        #endregion Public Properties

        #region Database Properties

        /// <summary>
        /// The value is marked to be skipped by XML serialization and is rebuilt from the
        /// application's startup folder when the key is absent.
        /// </summary>
        [XmlIgnore]
        public string ConfigurationGuide
        {
            get
            {
                string key = BuildKey<string>( ( ) => this.ConfigurationGuide );

                // The default is added only when nothing is stored under the key, so an existing
                // entry takes precedence over the startup-path location.
                if ( this.Contains( key ) == false )
                {
                    string value = Application.StartupPath + @"\Sys\ConfigurationGuide.xml";
                    this.AddItem<string>( key, value );
                }
                
                return this.GetItem<string>( key );
            }
        }

        public byte StartupPage
        {
            get
            {
                string key = BuildKey<byte>( ( ) => this.StartupPage );

                if ( this.Contains( key ) == false )
                {
                    // On a first read with no stored value, the default 2 is stored and returned.
                    byte value = 2;
                    this.AddItem<byte>( key, value );
                }

                return this.GetItem<byte>( key );
            }
            set
            {
                // The setter builds the key from the same expression as the getter, so both read
                // and write one entry.
                string key = BuildKey<byte>( ( ) => this.StartupPage );
                this.AddItem<byte>( key, value );
            }
        }

        #endregion

        #region Public Methods

        public void Load()
        {
            try
            {
                string encrypted;

                // A failed read is turned into an empty string instead of an exception, so the
                // decode and deserialize steps still run.
                try
                {
                    encrypted = WinUtility.Read( this.CacheFile );
                }
                catch
                {
                    encrypted = String.Empty;
                }

                string serialized = CryptoUtility.Decode( encrypted );
                Cache deserialized = WinUtility.Deserialize<Cache>( serialized );

                // A null result leaves the current instance in place, while a non-null one
                // replaces only the static reference.
                if ( deserialized != null )
                    instance = deserialized;
            }
            catch ( FileIOException ex )
            {
                // The codes mark the failed stage: 1255 for reading, 1254 for decrypting, 1251 for
                // deserializing, and 1255 again for any other error.
                LogHelper.WriteLog( ex );
                throw new DatabaseException( 1255, "Error loading cache." );
            }
            catch ( DecryptionException ex )
            {
                LogHelper.WriteLog( ex );
                throw new DatabaseException( 1254, "Error decrypting cache." );
            }
            catch ( DeserializationException ex )
            {
                LogHelper.WriteLog( ex );
                throw new DatabaseException( 1251, "Error deserializing cache." );
            }
            catch ( Exception ex )
            {
                LogHelper.WriteLog( ex );
                throw new DatabaseException( 1255, "Error loading cache." );
            }
        }

        public void Save()
        {
            try
            {
                // This writes the static instance rather than this object, so it saves whatever
                // Load last installed.
                string serialized = WinUtility.Serialize<Cache>( instance );
                string encrypted = CryptoUtility.Encode( serialized );
                WinUtility.Write( this.CacheFile, encrypted );
            }
            catch ( SerializationException ex )
            {
                // The codes mark the failed stage: 1252 for serializing, 1253 for encrypting, and
                // 1256 for writing or any other error.
                LogHelper.WriteLog( ex );
                throw new DatabaseException( 1252, "Error serializing cache." );
            }
            catch ( EncryptionException ex )
            {
                LogHelper.WriteLog( ex );
                throw new DatabaseException( 1253, "Error encrypting cache." );
            }
            catch ( FileIOException ex )
            {
                LogHelper.WriteLog( ex );
                throw new DatabaseException( 1256, "Error saving cache." );
            }
            catch ( Exception ex )
            {
                LogHelper.WriteLog( ex );
                throw new DatabaseException( 1256, "Error saving cache." );
            }
        }

        #endregion
    }
}
