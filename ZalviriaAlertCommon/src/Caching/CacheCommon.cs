/*
 * Supplies shared alert settings on top of CacheBase: fixed format and service-name strings, plus
 * a services list and a database path built on first read. The two built values share one pattern:
 * build a key for the property, store the value with AddItem only when Contains reports it absent,
 * then return it through GetItem, so the registry is not read again while the key stays cached.
 */
using Zalviria.Win.Core.Caching;
using Zalviria.Win.Core.Classes;
using Zalviria.Win.Core.Utilities;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Zalviria.Alert.Common.Caching
{
    public abstract class CacheCommon : CacheBase
    {
        protected const string REG_PATH_ZALVIRIA_ALERT = @"SOFTWARE\Zalviria\Alert";

        private const string REG_KEY_DATABASE_PATH="DatabasePath";

        protected CacheCommon(string name) : base(name)
        {
        }

        [XmlIgnore]
        public string DateTimeFormat
        {
            // Uses a 12-hour clock with hh and an AM/PM marker, unlike TimeFormat, which uses
            // 24-hour HH.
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
        public string DataServiceText
        {
            get { return "Zalviria Alert Data Service"; }
        }

        [XmlIgnore]
        public string DataServiceName
        {
            get { return "ZalviriaAlertDataService"; }
        }

        public string DataServiceUrl
        {
            // First throws when no entry has this key; the stored value is returned as is, with
            // its {0} placeholder unfilled.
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
                    data.Add(new KeyValuePairEx<string, string>(DataServiceName, "http://{0}:52021/Zalviria/Alert/DataService"));
                    AddItem(key, data);
                }

                return GetItem<IList<KeyValuePairEx<string, string>>>(key);
            }
        }

        [XmlIgnore]
        public string DatabasePath
        {
            get
            {
                string key = BuildKey(() => DatabasePath);
                
                if(!Contains(key))
                {
                    string path= WinUtility.ReadRegistry(Registry.LocalMachine, REG_PATH_ZALVIRIA_ALERT, REG_KEY_DATABASE_PATH);
                    path = path ?? string.Empty;

                    if (path.EndsWith(@"\"))
                        path = path.Substring(0, path.LastIndexOf('\\'));

                    string databasePath = path;

                    AddItem(key, databasePath);
                }

                return GetItem<string>(key);
            }
        }
    }
}
