/*
 * Runs as a Windows service that hosts a WCF ServiceHost for AlertDataService plus three
 * ServiceAdapter objects (license, maker, sender). OnStart creates and opens them in that fixed
 * order and logs each one. OnStop closes them in the same order and nulls each field, so a later
 * start builds fresh instances.
 */
using System.ServiceModel;
using System.ServiceProcess;
using Zalviria.Logging;
using Zalviria.Win.Core.Services;

namespace Zalviria.Alert.Services.DataServiceHost
{
    public class AlertServiceHost : ServiceBase
    {

        /// <summary>
        /// Each host field is null until OnStart assigns it and again after OnStop closes it; the
        /// null checks in both methods rely on this.
        /// </summary>
        ServiceAdapter alertMakerServiceHost = null;
        ServiceAdapter alertSenderServiceHost = null;
        ServiceAdapter licenseServiceHost = null; 
        
        /// <summary>
        /// Created with only the service type, so no base address or endpoint is given in code.
        /// </summary>
        System.ServiceModel.ServiceHost dataService = null;
        private System.ComponentModel.IContainer components = null;

        public AlertServiceHost()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each block first closes any instance left from an earlier start, so a repeated start
        /// doesn't leave the older host open. If an Open throws, the later hosts are not created
        /// and the exception leaves OnStart.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            // WCF Services :
            if (dataService != null) dataService.Close();
            dataService= new ServiceHost(typeof(AlertDataService));
            dataService.Open();
            LogHelper.WriteLog("Wcf Service Started: Data Service");

            // Win Services :
            if (licenseServiceHost != null) licenseServiceHost.Close();
            licenseServiceHost = new LicenseServiceAdapter();
            licenseServiceHost.Open();
            LogHelper.WriteLog("Win Service Started: License Service");
                        
            if (alertMakerServiceHost != null) alertMakerServiceHost.Close();
            alertMakerServiceHost = new AlertMakerServiceAdapter();
            alertMakerServiceHost.Open();
            LogHelper.WriteLog("Win Service Started: Maker Service");

            if (alertSenderServiceHost != null) alertSenderServiceHost.Close();
            alertSenderServiceHost = new AlertSenderServiceAdapter();
            alertSenderServiceHost.Open();
            LogHelper.WriteLog("Win Service Started: Sender Service");
        }

        /// <summary>
        /// Setting each field to null after closing makes a repeated stop skip that host instead of
        /// closing it twice.
        /// </summary>
        protected override void OnStop()
        {
            if (dataService != null)
            {
                dataService.Close();
                dataService = null;
                LogHelper.WriteLog("Wcf Service Stopped: Data Service");
            }

            if (licenseServiceHost != null)
            {
                licenseServiceHost.Close();
                licenseServiceHost = null;
                LogHelper.WriteLog("Win Service Stopped: License Service");
            }

            if (alertMakerServiceHost != null)
            {
                alertMakerServiceHost.Close();
                alertMakerServiceHost = null;
                LogHelper.WriteLog("Win Service Stopped : Maker Service.");
            }

            if (alertSenderServiceHost != null)
            {
                alertSenderServiceHost.Close();
                alertSenderServiceHost = null;
                LogHelper.WriteLog("Win Service Stopped : Sender Service.");
            }
        }

        /// <summary>
        /// The designer container is released only when disposing is true, not on a finalizer path;
        /// ServiceBase then releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container that Dispose releases and sets the service's name.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "Service1";
        }
    }
}
