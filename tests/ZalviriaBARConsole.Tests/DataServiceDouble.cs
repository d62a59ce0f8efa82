using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Common.Services;
using Zalviria.BAR.Console.Common.Caching;

namespace Zalviria.BAR.Console.Tests
{
    /// <summary>
    /// Test double of the back end: the IDataServices contract hosted over WCF on 127.0.0.1, with
    /// the sets in memory and the calls that the console makes recorded. The console's cache is
    /// pointed at it.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class DataServiceDouble : IDataServices, IDisposable
    {
        private readonly ServiceHost host;

        public List<EBackupSet> BackupSets = new List<EBackupSet>();
        public List<ERestoreSet> RestoreSets = new List<ERestoreSet>();
        public List<string> Calls = new List<string>();
        public EBackupSet SavedBackupSet;

        public DataServiceDouble()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            Url = string.Format("http://127.0.0.1:{0}/Zalviria/BAR/DataService", port);
            host = new ServiceHost(this, new Uri(Url));
            host.AddServiceEndpoint(typeof(IDataServices), new BasicHttpBinding { TransferMode = TransferMode.Streamed, MaxReceivedMessageSize = int.MaxValue }, "");
            host.Open();
            PointConsoleAt(Url);
        }

        public string Url { get; private set; }

        public static void PointConsoleAt(string url)
        {
            Cache.Instance.Services.First(t => t.Key == Cache.Instance.DataServiceName).Value = url;
        }

        public void Dispose()
        {
            // Closing would wait for the connections that the console's calls keep alive.
            host.Abort();
        }

        public List<EBackupSet> ListBackupSet() { Calls.Add("ListBackupSet"); return BackupSets; }
        public EBackupSet LoadBackupSet(long Id) { return BackupSets.First(t => t.ID == Id); }
        public string GetNewBackupSetDescription(long id) { Calls.Add("GetNewBackupSetDescription " + id); return LoadBackupSet(id).Name + " (1)"; }
        public long SaveBackupSet(EBackupSet backupSet) { SavedBackupSet = backupSet; return 99; }
        public void UpdateBackupSetStatus(long id, bool enabled) { Calls.Add(string.Format("UpdateBackupSetStatus {0} {1}", id, enabled)); }
        public bool TriggerBackupSet(long backupID) { throw new FaultException("Backup set " + backupID + " is already queued."); }
        public List<ERestoreSet> ListRestoreSet() { return RestoreSets; }
        public ERestoreSet LoadRestoreSet(long Id) { return RestoreSets.First(t => t.ID == Id); }
        public void UpdateRestoreSetStatus(long id, bool enabled) { Calls.Add(string.Format("UpdateRestoreSetStatus {0} {1}", id, enabled)); }
        public long SaveRestoreSet(ERestoreSet restoreDetails) { Calls.Add("SaveRestoreSet"); return 0; }

        public IDictionary<string, string> ListSMTPConfigurationFields() { throw new NotSupportedException(); }
        public long SaveSMTPConfiguration(ESmtpConfiguration configuration) { throw new NotSupportedException(); }
        public List<ESmtpConfiguration> ListSMTPConfiguration(string filter) { throw new NotSupportedException(); }
        public ESmtpConfiguration GetSMTPConfiguration(long id) { throw new NotSupportedException(); }
        public void DeleteSMTPConfiguration(long id) { throw new NotSupportedException(); }
        public bool IsSMTPConfigurationBeingUsed(long id) { throw new NotSupportedException(); }
        public bool IsMailExist(string email) { throw new NotSupportedException(); }
        public void SendTestEmail(ESmtpConfiguration configuration) { throw new NotSupportedException(); }
        public bool SaveSetting(ESettings setting) { throw new NotSupportedException(); }
        public ESettings LoadSetting() { throw new NotSupportedException(); }
        public bool IsBackupSetDescriptionExist(string desc) { throw new NotSupportedException(); }
        public bool DeleteBackupSet(long ID) { throw new NotSupportedException(); }
        public List<EQueueDetail> ListQueueDetail(DateTime startDate, DateTime endDate) { throw new NotSupportedException(); }
        public void CancelQueue(ActionType type, long queueDetailID) { throw new NotSupportedException(); }
        public List<EHistory> ListHistoryByQueueStatus(long backupId, ActionType action, QueueStatus queueStatus, DateTime startDate, DateTime endDate) { throw new NotSupportedException(); }
        public List<EHistory> ListHistoryByID(long id, bool backupSet, ActionType action, DateTime startDate, DateTime endDate) { throw new NotSupportedException(); }
        public List<EHistory> ListHistory(DateTime startDate, DateTime endDate) { throw new NotSupportedException(); }
        public List<EHistory> ListHistoryByAction(ActionType action, DateTime startDate, DateTime endDate) { throw new NotSupportedException(); }
        public void ClearHistory(ActionType action) { throw new NotSupportedException(); }
        public string GetNewRestoreSetDescription(long id) { throw new NotSupportedException(); }
        public bool IsRestoreSetDescriptionExist(string desc) { throw new NotSupportedException(); }
        public bool DeleteRestoreSet(long ID) { throw new NotSupportedException(); }
        public bool TriggerRestoreSet(long backupID) { throw new NotSupportedException(); }
        public IList<ECompany> ListDataStoreCompanies(DataSourceType dbType, string dbStore) { throw new NotSupportedException(); }
    }
}
