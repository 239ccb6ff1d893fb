using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace DRAREREX.Reporting.SchedulerService
{
    /// <summary>
    /// Installers picks this class up and runs it when the assembly is installed.
    /// </summary>
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private System.ComponentModel.IContainer components;
        private ServiceProcessInstaller serviceProcessInstaller1;
        private ServiceInstaller serviceInstaller1;

        public ProjectInstaller()
        {
            InitializeComponent();

            // With LocalService, the null Username and Password set in InitializeComponent are not
            // used.
            serviceProcessInstaller1.Account = ServiceAccount.LocalService;
            serviceInstaller1.StartType = ServiceStartMode.Automatic;

            //Associate with event to start the service
            this.Committed += new InstallEventHandler(ProjectInstaller_Committed);
        }

        /// <summary>
        /// Committed fires only after the whole install transaction succeeds, so the service is
        /// registered by the time Start is called.
        /// </summary>
        private void ProjectInstaller_Committed(object sender, InstallEventArgs e)
        {
            // This name must equal serviceInstaller1.ServiceName and STARTER_SERVICE_NAME, or
            // Start cannot find the service.
            ServiceController sc = new ServiceController("DRAREREX.Reporting.SchedulerService");
            sc.Start();
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();
            // 
            // serviceProcessInstaller1
            // 
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;
            // 
            // serviceInstaller1
            // 
            this.serviceInstaller1.ServiceName = "DRAREREX.Reporting.SchedulerService";
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceProcessInstaller1,
            this.serviceInstaller1});

        }
        #endregion
    }
}
