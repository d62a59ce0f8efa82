/*
 * Hosts the back end as a Windows service. OnStart first resets queue entries through a
 * BARDataService instance, then opens the WCF host for that type and five ServiceAdapter workers
 * in a fixed order, logging each one. OnStop closes the host and the workers in the same order.
 * Open and Close pair each adapter with the name that is logged for it. A field is set only after
 * its Open returns, and Close skips null fields, so stopping after a start that threw closes only
 * what had been opened.
 */
using System.ServiceModel;
using System.ServiceProcess;
using Zalviria.Logging;
using Zalviria.Win.Core.Services;

namespace Zalviria.BAR.Services
{
    /// <summary>
    /// The BAR back-end service: the WCF data service (endpoint in the config file) and the
    /// licence, backup and restore workers.
    /// </summary>
    public class BARServiceHost : ServiceBase
    {
        ServiceHost dataService = null;
        ServiceAdapter licenseServiceHost = null;
        ServiceAdapter backupMakerServiceHost = null;
        ServiceAdapter backupSenderServiceHost = null;
        ServiceAdapter restoreMakerServiceHost = null;
        ServiceAdapter restoreSenderServiceHost = null;

        public BARServiceHost()
        {
            // Must equal the ServiceName that ProjectInstaller registers, because the service is
            // started and stopped under this name.
            this.ServiceName = "ZalviriaBARDataService";
        }

        protected override void OnStart(string[] args)
        {
            // Entries left running by a stopped or crashed run go back to pending.
            new BARDataService().UpdateQueueDetailStatus();

            // The host builds its endpoints for BARDataService from the application configuration.
            // An exception from Open ends OnStart before any worker is opened.
            dataService = new ServiceHost(typeof(BARDataService));
            dataService.Open();
            LogHelper.WriteLog("Wcf Service Started: Data Service", LogType.Information);

            // Each field is assigned only after its worker's Open has returned, so a worker that
            // throws leaves its own field and every later field null.
            licenseServiceHost = Open(new LicenseServiceAdapter(), "License Service");
            backupMakerServiceHost = Open(new BackupMakerServiceAdapter(), "Backup Maker Service");
            backupSenderServiceHost = Open(new BackupSenderServiceAdapter(), "Backup Sender Service");
            restoreMakerServiceHost = Open(new RestoreMakerServiceAdapter(), "Restore Maker Service");
            restoreSenderServiceHost = Open(new RestoreSenderServiceAdapter(), "Restore Sender Service");
        }

        protected override void OnStop()
        {
            if (dataService != null)
            {
                dataService.Close();
                // Cleared so that a second OnStop does not close the host again.
                dataService = null;
                LogHelper.WriteLog("Wcf Service Stopped: Data Service", LogType.Information);
            }

            // Close always returns null, so each assignment both stops the worker and clears its
            // field; a repeated OnStop then finds only nulls.
            licenseServiceHost = Close(licenseServiceHost, "License Service");
            backupMakerServiceHost = Close(backupMakerServiceHost, "Backup Maker Service");
            backupSenderServiceHost = Close(backupSenderServiceHost, "Backup Sender Service");
            restoreMakerServiceHost = Close(restoreMakerServiceHost, "Restore Maker Service");
            restoreSenderServiceHost = Close(restoreSenderServiceHost, "Restore Sender Service");
        }

        private static ServiceAdapter Open(ServiceAdapter adapter, string name)
        {
            adapter.Open();
            LogHelper.WriteLog("Win Service Started: " + name, LogType.Information);
            return adapter;
        }

        private static ServiceAdapter Close(ServiceAdapter adapter, string name)
        {
            if (adapter != null)
            {
                adapter.Close();
                LogHelper.WriteLog("Win Service Stopped: " + name, LogType.Information);
            }
            // Returning null lets the caller clear its field in the same statement.
            return null;
        }
    }
}
