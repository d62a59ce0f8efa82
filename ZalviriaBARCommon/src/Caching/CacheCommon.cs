using Zalviria.Win.Core.Caching;
using Zalviria.Win.Core.Classes;
using Zalviria.Win.Core.Utilities;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Zalviria.BAR.Common.Caching
{
    /// <summary>
    /// Base for the named BAR caches: each getter fills its entry on first read under a key built
    /// from the property, then returns the cached value.
    /// </summary>
    public abstract class CacheCommon : CacheBase
    {
        protected const string REG_PATH_ZALVIRIA_BAR = @"SOFTWARE\Zalviria\BAR";

        private const string REG_KEY_DATABASE_PATH = "DatabasePath";

        protected CacheCommon(string name) : base(name)
        {
        }

        [XmlIgnore]
        public string DateTimeFormat
        {
            get { return "dd/MM/yyyy hh:mm:ss tt"; }
        }

        [XmlIgnore]
        public string DateFormat
        {
            get { return "dd/MM/yyyy"; }
        }

        [XmlIgnore]
        public string TimeFormat
        {
            get { return "HH:mm:ss"; }
        }

        [XmlIgnore]
        public string DataServiceName
        {
            get { return "ZalviriaBARDataService"; }
        }

        /// <summary>
        /// The template as stored, with "{0}" for the host still unfilled.
        /// </summary>
        public string DataServiceUrl
        {
            get { return Services.First(t => t.Key == DataServiceName).Value; }
        }

        [XmlIgnore]
        public IList<KeyValuePairEx<string, string>> Services
        {
            get
            {
                string key = BuildKey(() => Services);

                if (!Contains(key))
                {
                    IList<KeyValuePairEx<string, string>> data = new List<KeyValuePairEx<string, string>>();
                    // The "{0}" placeholder takes the host name; the alert service has port 52021.
                    data.Add(new KeyValuePairEx<string, string>(DataServiceName, "http://{0}:52020/Zalviria/BAR/DataService"));
                    AddItem(key, data);
                }

                return GetItem<IList<KeyValuePairEx<string, string>>>(key);
            }
        }

        /// <summary>
        /// Folder of the service database, read once from HKLM\SOFTWARE\Zalviria\BAR\DatabasePath;
        /// a missing value gives an empty string.
        /// </summary>
        [XmlIgnore]
        public string DatabasePath
        {
            get
            {
                string key = BuildKey(() => DatabasePath);

                if (!Contains(key))
                {
                    string path = WinUtility.ReadRegistry(Registry.LocalMachine, REG_PATH_ZALVIRIA_BAR, REG_KEY_DATABASE_PATH);
                    path = path ?? string.Empty;

                    if (path.EndsWith(@"\"))
                        path = path.Substring(0, path.LastIndexOf('\\'));

                    AddItem(key, path);
                }

                return GetItem<string>(key);
            }
        }

        /// <summary>
        /// Folder of the running program, without a trailing separator.
        /// </summary>
        [XmlIgnore]
        public string ApplicationPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); }
        }

        /// <summary>
        /// The default work folder: "Temp" beside the program folder, the same folder the service
        /// falls back to when no temp folder is saved in the settings.
        /// </summary>
        [XmlIgnore]
        public string TemporaryFolder
        {
            get { return Path.Combine(Path.GetDirectoryName(ApplicationPath), "Temp"); }
        }
    }
}
