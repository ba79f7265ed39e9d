using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using System.ServiceProcess;
using System.Configuration;
using System.Configuration.Install;
using System.IO;
using System.Threading;
using System.Security.Principal;

namespace AdmPwd.PDS
{
    public class ServiceContainer : ServiceBase
    {

        private TimeSpan LicenseValidationInterval = new TimeSpan(24, 0, 0); // one day
        private TimeSpan LicenseExpirationWarningThreshold = new TimeSpan(30, 0, 0, 0); // 30 days, when less than this left in license, we notify that it's expired time

        /// <summary>
        /// Thread registering the autodiscovery record of this service in DNS
        /// </summary>
        Thread DnsRegistrationThread;
        TimeSpan RegistrationInterval;

        /// <summary>
        /// Threads that checks license and reports updates on forest/domains list and interary signs of license state
        /// </summary>
        Thread LicenseValidationThread;

        /// <summary>
        /// Event used to signal threads to stop
        /// </summary>
        readonly EventWaitHandle stopRequestedHandle = new EventWaitHandle(false, EventResetMode.ManualReset);

        AdmPwd.PDS.Config.PDS _config = (AdmPwd.PDS.Config.PDS)ConfigurationManager.GetSection("PDS");

        /// <summary>
        /// Host of the PDS API instance
        /// </summary>
        internal static System.ServiceModel.ServiceHost svcHost = null;

        private System.ComponentModel.IContainer components;

        public ServiceContainer()
        {
            InitializeComponent();
        }

        public void Start(string[] args)
        {
            OnStart(args);
        }

        /// <summary>
        /// Main entry point of our service
        /// </summary>
        /// <param name="args"></param>
        protected override void OnStart(string[] args)
        {
            // A host left over from an earlier start in the same process is closed, since svcHost
            // is static.
            if (svcHost != null) svcHost.Close();
            // A stop before this start left the event set; the threads wait on it again.
            stopRequestedHandle.Reset();
            
            // Change working directory to exe's one
            System.IO.Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);

            // create service host
            svcHost = new ServiceHost(typeof(AdmPwdPds));
            svcHost.Open();
            // Gives the just-opened host a short pause before the DNS thread reads its base
            // address port.
            Thread.Sleep(new TimeSpan(0, 0, 2));
            
            // register autodiscovery record when the service is started
            RegistrationInterval = new TimeSpan(0, 0, _config.Dns.Autodiscovery.RegistrationInterval);
            // A configured interval of zero or less turns DNS publishing off. OnStop can still
            // unregister in that case.
            if (RegistrationInterval.TotalSeconds > 0)
            {
                DnsRegistrationThread = new Thread(RegisterAutodiscoveryRecord);
                DnsRegistrationThread.Start();                
            }

            // load domains
            DomainMap.Instance.Load(_config.Forests.ForestNames);

            // check the license
            LicenseValidationThread = new Thread(LicenseValidation);
            LicenseValidationThread.Start();

            // log service start
            Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_SERVICE_STARTED();
        }

        /// <summary>
        /// Thread procedure for publishing PD's autodiscovery record with PDS port and PDS host
        /// </summary>
        private void RegisterAutodiscoveryRecord()
        {
            // this thread registers the record repeatedly with given interval
            do
            {
                try
                {

                // determine PDHOST dyndns record value
                string pdHost = DNSApi.GetComputerDnsHostName();

                // determine PDSPORT value
                ushort pdsPort = (ushort)(svcHost.BaseAddresses[0].Port);

                // determine domain to list for
                List<Config.AutodiscoveryDomain> domainsToPropagate = new List<Config.AutodiscoveryDomain>();
                // With no domains configured, only the computer's own DNS domain is published.
                if (_config.Dns.Autodiscovery.DomainsToPublish == null || _config.Dns.Autodiscovery.DomainsToPublish.Count == 0)
                {
                    // if no explicit domain are specified, use a system-forwared computer's domain (i.e all-domains-proof)
                    Config.AutodiscoveryDomain ad = new Config.AutodiscoveryDomain();
                    ad.DomainName = DNSApi.GetComputerDnsDomain();
                    domainsToPropagate.Add(ad);
                }
                else
                {
                    // selecive domains registration
                    foreach (Config.AutodiscoveryDomain ad in _config.Dns.Autodiscovery.DomainsToPublish)
                    {
                        domainsToPropagate.Add(ad);
                    }
                }

                // update DNS
                foreach (var targetDomain in domainsToPropagate)
                {
                    // The final false publishes the record; the unregister path passes true with
                    // the same values so that the same record is targeted.
                    DNSApi.RegisterAutodiscoverData(pdHost, targetDomain.DomainName, pdsPort, _config.Dns.Autodiscovery.Priority, _config.Dns.Autodiscovery.Weight, _config.Dns.Autodiscovery.TTL, false);
                }

                // recheck the intervals not less frequently than RegisterAutodiscoveryRecordInterval
                if (stopRequestedHandle.WaitOne(RegistrationInterval))
                {
                    break;
                }

                }
                catch (Exception e)
                {
                    Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_SRV_UPDATE_GENERAL(e.Message);
                    // After a failure the thread waits the same interval before retrying, so a
                    // persistent error is logged once per interval rather than in a tight loop.
                    if (stopRequestedHandle.WaitOne(RegistrationInterval))
                    {
                        break;
                    }
                }

            } while (true);
        }

        private void UnregisterAutodiscoveryRecord()
        {
            try
            {
                // determine PDHOST dyndns record value
                string pdHost = DNSApi.GetComputerDnsHostName();

                // determine PDSPORT value
                ushort pdsPort = (ushort)(svcHost.BaseAddresses[0].Port);

                // determine domain to list for
                List<Config.AutodiscoveryDomain> domainsToCancel = new List<Config.AutodiscoveryDomain>();
                // This must build the same domain list as registration, or records published at
                // start would be left behind.
                if (_config.Dns.Autodiscovery.DomainsToPublish == null || _config.Dns.Autodiscovery.DomainsToPublish.Count == 0)
                {
                    // if no explicit domain are specified, use a system-forwared computer's domain (i.e all-domains-proof)
                    Config.AutodiscoveryDomain ad = new Config.AutodiscoveryDomain();
                    ad.DomainName = DNSApi.GetComputerDnsDomain();
                    domainsToCancel.Add(ad);
                }
                else
                {
                    // selecive domains registration
                    foreach (Config.AutodiscoveryDomain ad in _config.Dns.Autodiscovery.DomainsToPublish)
                    {
                        domainsToCancel.Add(ad);
                    }
                }

                // cancel DNS records
                foreach (var targetDomain in domainsToCancel)
                {
                    DNSApi.RegisterAutodiscoverData(pdHost, targetDomain.DomainName, pdsPort, _config.Dns.Autodiscovery.Priority, _config.Dns.Autodiscovery.Weight, _config.Dns.Autodiscovery.TTL, true);
                }
            }
            catch (Exception e)
            {
                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_SRV_UPDATE_GENERAL(e.Message);
            }
        }


        /// <summary>
        /// Recheck license usage for changes in managed machines count, track structural changes
        /// </summary>
        private void RefreshLicenseUsage()
        {
            // Each domain's count is refreshed separately, so one unreachable domain logs its own
            // error and the others are still counted.
            DomainMap Domains = DomainMap.Instance;
            try
            {
                foreach (var forest in Domains)
                {
                    foreach (var domain in forest.forestDomains)
                    {
                        try
                        {
                            domain.CountManagedMachines();
                            Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_LICENSE_DOMAIN_DETAILS(domain.DnsName, domain.ManagedMachines);
                        }
                        catch (Exception e)
                        {
                            // log human-readable text in addition to recognizable event
                            Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_LICENSE_DOMAIN_ERROR(domain.DnsName, e.Message);
                        }
                    }
                }
            }
            catch(Exception e)
            {
                // log human-readable text in addition to recognizable event
                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_LICENSE_DOMAIN_GEN_ERR(e.Message);
            }
        }

        /// <summary>
        /// License verification thread
        /// </summary>
        private void LicenseValidation()
        {
            // The first check is delayed so the domain map loaded in OnStart can settle before
            // licensing runs.
            Thread.Sleep(new TimeSpan(0, 0, 30));
            do
            {
                try
                {
                    // gather stats on current count of managed computers
                    DomainMap Domains = DomainMap.Instance;
                    RefreshLicenseUsage();
                    LicenseStatus licenseStatus = Domains.GetLicense(_config.License.File);
                    switch (licenseStatus)
                    {
                        case LicenseStatus.TamperedWith:
                            Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_LICENSE_TAMPERED(_config.License.File);
                            // The percentage throws DivideByZeroException when LicenseCount is
                            // zero; the outer catch then logs it as a general license error. For
                            // example, 50 used of 200 reports 25, using integer division.
                            Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_LICENSE_FREEWARE(Domains.LicenseCount, Domains.LicenseUsage, Domains.LicenseUsage * 100 / Domains.LicenseCount);
                            break;
                        case LicenseStatus.FileNotFound:
                            Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_LICENSE_FILE_NOT_FOUND(_config.License.File);
                            Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_LICENSE_FREEWARE(Domains.LicenseCount, Domains.LicenseUsage, Domains.LicenseUsage * 100 / Domains.LicenseCount);
                            break;
                        case LicenseStatus.NotFound:
                            Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_LICENSE_NOT_FOUND(_config.License.File);
                            Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_LICENSE_FREEWARE(Domains.LicenseCount, Domains.LicenseUsage, Domains.LicenseUsage * 100/ Domains.LicenseCount);
                            break;
                        case LicenseStatus.Expired:
                            Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_LICENSE_EXPIRED(Domains.LicenseExpires);
                            Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_LICENSE_FREEWARE(Domains.LicenseCount, Domains.LicenseUsage, Domains.LicenseUsage * 100 / Domains.LicenseCount);
                            break;
                        case LicenseStatus.OK:
                            string currentForestName = Domains.LocalForest.ForestName;
                            // The forest check runs only when the license names a forest; a
                            // license with no forest name is accepted for any forest.
                            if (Domains.LicensedForestName != null && !Domains.LicensedForestName.Equals(currentForestName, StringComparison.CurrentCultureIgnoreCase))
                            {
                                // notify that we are not abiding license signing terms: license is signed for forest whose name differs from the one this server is a member of
                                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_LICENSE_WRONG_FOREST(Domains.LicensedForestName, currentForestName);
                            }
                            if (Domains.IsUnderLicensed)
                            {
                                // notify that current usage goes over license limits
                                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_LICENSE_TOO_SMALL(Domains.LicenseCount, Domains.LicenseUsage);
                            }
                            // This warns once the current time is within 30 days of expiry. For
                            // example, expiry on day 100 starts the warnings from day 70 and
                            // repeats them at every daily check.
                            if (Domains.LicenseExpires - LicenseExpirationWarningThreshold < DateTime.Now)
                            {
                                // notify that our license will expire soon
                                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_LICENSE_ALMOST_EXPIRED(Domains.LicenseExpires);
                            }
                            Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_LICENSE_VALIDATED(Domains.LicensedForestName, Domains.LicenseCount, Domains.LicenseUsage, Domains.LicenseUsage * 100 / Domains.LicenseCount, Domains.LicenseExpires);
                            break;
                    }
                }
                catch(Exception e)
                {
                    Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_LICENSE_GENERAL_ERROR(_config.License.File, e.Message);
                }
            }
            while (!stopRequestedHandle.WaitOne(LicenseValidationInterval));
        }


        protected override void OnStop()
        {
            // signal to threads to exit, and wait for a registration pass in progress, so it does
            // not publish again after the record is withdrawn
            stopRequestedHandle.Set();
            if (DnsRegistrationThread != null) DnsRegistrationThread.Join();
                        
            if (_config.Dns.Autodiscovery.UnregisterOnShutdown)
            {
                // Runs before the host is closed because it reads the port from svcHost's base
                // address.
                UnregisterAutodiscoveryRecord();
            }

            if (svcHost != null)
            {
                svcHost.Close();
                svcHost = null;
            }

            // log service stop
            Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_SERVICE_STOPPED();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "AdmPwd.PDS";
        }

        #endregion

    }
}
