/*
 * Install tools pick up this installer through RunInstaller(true). It registers the process as an
 * automatically started Windows service named ZalviriaAlertDataService, running under the
 * LocalService account.
 */
using System.Configuration.Install;
using System.ServiceProcess;
using System.ComponentModel;

namespace Zalviria.Alert.Services.DataServiceHost
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        public ProjectInstaller()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();
            this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            // 
            // serviceInstaller1
            // 
            this.serviceInstaller1.Description = "Zalviria Alert Data Service";
            this.serviceInstaller1.DisplayName = "Zalviria Alert Data Service";
            this.serviceInstaller1.ServiceName = "ZalviriaAlertDataService";
            this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            // 
            // serviceProcessInstaller1
            // 
            this.serviceProcessInstaller1.Account = ServiceAccount.LocalService;
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceInstaller1,
            this.serviceProcessInstaller1});

        }

        #endregion

        /// <summary>
        /// Both installers are added to Installers in InitializeComponent. The service installer
        /// supplies the names and start mode, and the process installer supplies the account, so
        /// Username and Password stay null.
        /// </summary>
        private ServiceInstaller serviceInstaller1;
        private ServiceProcessInstaller serviceProcessInstaller1;
    }
}
