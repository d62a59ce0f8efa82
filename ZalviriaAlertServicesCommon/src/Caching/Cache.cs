/*
 * Holds a single shared Cache, created on the first read of Instance and reused after that. It
 * exposes the connection string as a cached item that reads back as an empty string until a value
 * is set.
 */
using System.Linq.Expressions;
using Zalviria.Alert.Common.Caching;

namespace Zalviria.Alert.Services.Common.Caching
{
    /// <summary>
    /// Process-wide cache for the alert service, keyed under the "Zalviria.Alert.Services" prefix
    /// passed to the base class.
    /// </summary>
    public class Cache : CacheCommon
    {
        /// <summary>
        /// The constructor is private, so callers reach the cache only through Instance.
        /// </summary>
        private Cache() : base("Zalviria.Alert.Services")
        {
        }

        private static Cache instance = null;

        public static Cache Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Cache();
                }
                return instance;
            }
        }

        public string ConnectionString
        {
            get
            {
                string key = BuildKey<string>(() => ConnectionString);
                // When nothing is stored under the key yet, an empty string is stored first, so
                // the GetItem call below returns string.Empty instead of reading an absent entry.
                if (!Contains(key))
                {
                    AddItem<string>(key, string.Empty);
                }
                return GetItem<string>(key);
            }
            set
            {
                AddItem<string>(() => ConnectionString, value);
            }
        }

    }
}
