/*
 * Keeps one server-side cache object, created on first use with a fixed name passed to the base
 * class, and exposes a connection string stored in it under a key built from the property
 * expression.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Zalviria.BAR.Common;
using Zalviria.BAR.Common.Caching;

namespace Zalviria.BAR.Services.Common.Caching
{
    /// <summary>
    /// Class containing all application data used in caching at server.
    /// </summary>
    public class Cache : CacheCommon
    {
        private static Cache instance = null;

        private Cache() : base("Zalviria.BAR.Services")
        {
        }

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

        #region "Backup"
        public String ConnectionString
        {
            get
            {
                String key = BuildKey<String>(() => ConnectionString);

                // On first read the key is missing, so an empty string is stored and returned
                // instead of a missing item.
                if (this.Contains(key) == false)
                {
                    this.AddItem<string>(key, String.Empty);
                }

                return this.GetItem<String>(key);
            }

            set
            {
                this.AddItem<String>(() => this.ConnectionString, value);
            }
        }
        #endregion
    }
}
