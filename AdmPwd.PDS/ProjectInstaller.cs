/*
 * Registers the service with Windows install tooling: the RunInstaller attribute makes the
 * installer run this class, which installs a service named AdmPwd.Service under the Network
 * Service account.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace AdmPwd.PDS
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private IContainer components;
        private ServiceProcessInstaller svcProcessInstaller;
        private ServiceInstaller svcInstaller;

        public ProjectInstaller()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            svcProcessInstaller = new ServiceProcessInstaller();
            svcInstaller = new ServiceInstaller();
            svcProcessInstaller.Account = ServiceAccount.NetworkService;
            svcProcessInstaller.Password = null;
            svcProcessInstaller.Username = null;
            svcInstaller.ServiceName = "AdmPwd.Service";
            Installers.AddRange(new Installer[] { svcProcessInstaller, svcInstaller });
        }
    }
}
