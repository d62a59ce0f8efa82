/*
 * Reads and writes the console's startup page option through the Cache singleton, carrying it in
 * an EOptions object. It also lists the startup pages a user can pick, with labels mapped to
 * StartupPage values.
 */
namespace Zalviria.Alert.Console.DAL
{
    using Zalviria.Alert.Console.Common.Caching;
    using Zalviria.Alert.Console.Common.Entities;
    using Zalviria.Logging;
    using Zalviria.Win.Core.Exceptions;
    using System;
    using System.Collections.Generic;

    public class ApplicationOptions : DALBase, IDisposable
    {
        public ApplicationOptions()
        {
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Computed on every access and kept out of XML serialization; each call builds a new
        /// dictionary.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public IDictionary<string, byte> StartupPages
        {
            get
            {
                return this.ListStartupPages();
            }
        }

        private IDictionary<string, byte> ListStartupPages()
        {
            IDictionary<string, byte> startupPages = new Dictionary<string, byte>();
            startupPages.Add("Product Insight", (byte)StartupPage.ProductInsight);
            startupPages.Add("Configuration Guide", (byte)StartupPage.ConfigurationGuide);
            startupPages.Add("Gateway", (byte)StartupPage.Gateway);
            return startupPages;
        }

        /// <summary>
        /// Creates a new EOptions on each call and copies only StartupPage from the cache.
        /// </summary>
        public EOptions Load()
        {
            EOptions options = null;
            try
            {
                options = new EOptions();
                options.StartupPage = Cache.Instance.StartupPage;
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new DatabaseException(1000, "Error loading options.");
            }
            return options;
        }

        /// <summary>
        /// StartupPage is read with .Value, so a null options object or an unset StartupPage throws
        /// here. That comes back as DatabaseException 1001, and the cache is left unchanged.
        /// </summary>
        public void Save(EOptions options)
        {
            try
            {
                Cache.Instance.StartupPage = options.StartupPage.Value;
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new DatabaseException(1001, "Error saving options.");
            }
        }
    }
}
