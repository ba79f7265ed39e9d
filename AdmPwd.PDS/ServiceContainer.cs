/*
 * Runs a Windows service that opens two WCF service hosts and starts background threads for
 * managed-account password rotation, licence checks with usage logging, and, when an interval is
 * configured, periodic DNS autodiscovery publishing. OnStart closes any hosts left from an earlier
 * start, resets the shared stop event, opens the hosts and then starts the threads. OnStop raises
 * that event, waits only for the DNS thread, optionally withdraws the DNS records, and then closes
 * the hosts. All loops read the PDSConfigurationManager singleton, and the licence and password
 * loops both use DomainMap.Instance, which the licence thread loads.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.DirectoryServices;
using System.DirectoryServices.Protocols;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.ServiceProcess;
using System.Threading;
using AdmPwd.PDS.Config;
using AutodiscoveryDomain = AdmPwd.PDS.Config.PDSDnsAutodiscoveryDomainToPublish;
using AdmPwd.PDS.KeyStore;
using AdmPwd.PDS.Logging;
using AdmPwd.Types;
using AdmPwd.Utils;

namespace AdmPwd.PDS
{
	/// <summary>
	/// The service name the service control manager knows it by is set in InitializeComponent,
	/// which the constructor runs.
	/// </summary>
	public class ServiceContainer : ServiceBase
    {
        public ServiceContainer()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Exposes the protected OnStart so code holding an instance can start the same hosts and
        /// threads directly; the arguments are passed on unchanged, and OnStart does not read them.
        /// </summary>
        public void Start(string [] args)
        {
            this.OnStart(args);
        }

        /// <summary>
        /// Runs on its own thread until stopped. Each pass rebuilds the hostname, the port and the
        /// domain list from current state, registers one record per domain and then waits. A
        /// failure is logged and followed by the same wait, so it delays the next attempt by one
        /// interval rather than ending the thread. For example, an interval of 3600 seconds
        /// republishes about once an hour.
        /// </summary>
        private void RegisterAutodiscoveryRecord()
        {
            while (true)
            {
                try
                {
                    string WorkstationHostname = DNSApi.GetComputerDnsHostName();
                    // Only the first base address of the PDS host gives the port. TCP ports fit in
                    // 16 bits, so the cast keeps the value, for example 8080.
                    ushort Port = (ushort)pdsHost.BaseAddresses[0].Port;
                    List<AutodiscoveryDomain> RegisterInDomains = new List<AutodiscoveryDomain>();

                    // With no configured domains, null or empty, the computer's own DNS domain is
                    // the single target. Otherwise every configured entry is used in its
                    // configured order.
                    if (pdsConfManager.ConfigPDS.Dns.Autodiscovery.DomainsToPublish == null ||
                        pdsConfManager.ConfigPDS.Dns.Autodiscovery.DomainsToPublish.Length == 0)
                    {
                        AutodiscoveryDomain NewElem = new AutodiscoveryDomain();
                        NewElem.DnsName = DNSApi.GetComputerDnsDomain();

                        RegisterInDomains.Add(NewElem);
                    }
                    else
                    {
                        foreach (AutodiscoveryDomain Elem in pdsConfManager.ConfigPDS.Dns.Autodiscovery.DomainsToPublish)
                        {
                            RegisterInDomains.Add(Elem);
                        }
                    }

                    foreach (AutodiscoveryDomain Elem in RegisterInDomains)
                    {
                        // Priority, weight and TTL come straight from configuration. The final
                        // false is the only difference from the matching call in
                        // UnregisterAutodiscoveryRecord, which passes true.
                        DNSApi.RegisterAutodiscoverData(WorkstationHostname, Elem.DnsName, Port,
                            pdsConfManager.ConfigPDS.Dns.Autodiscovery.Priority,
                            pdsConfManager.ConfigPDS.Dns.Autodiscovery.Weight,
                            pdsConfManager.ConfigPDS.Dns.Autodiscovery.TTL, false);
                    }

                    // WaitOne returns true when the stop event is set, which ends the loop, and
                    // false when the interval times out, which starts the next pass.
                    if (stopRequestedHandle.WaitOne(RegistrationInterval))
                        break;
                }
                catch (Exception ex)
                {
                    EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_SRV_UPDATE_GENERAL(ex.Message);

                    if (stopRequestedHandle.WaitOne(RegistrationInterval))
                        break;
                }
            }
        }

        /// <summary>
        /// Makes one pass over the same domain list that registration uses, with no retry. Any
        /// exception, including one thrown partway through the list, is logged with the same event
        /// as registration failures, and the remaining domains are skipped.
        /// </summary>
        private void UnregisterAutodiscoveryRecord()
        {
            try
            {
                string WorkstationHostname = DNSApi.GetComputerDnsHostName();
                // Reads the port from pdsHost, so this must run while the host is still assigned;
                // OnStop calls it before clearing the host.
                ushort Port = (ushort)pdsHost.BaseAddresses[0].Port;
                List<AutodiscoveryDomain> RegisterInDomains = new List<AutodiscoveryDomain>();

                if (pdsConfManager.ConfigPDS.Dns.Autodiscovery.DomainsToPublish == null ||
                    pdsConfManager.ConfigPDS.Dns.Autodiscovery.DomainsToPublish.Length == 0)
                {
                    AutodiscoveryDomain NewElem = new AutodiscoveryDomain();
                    NewElem.DnsName = DNSApi.GetComputerDnsDomain();

                    RegisterInDomains.Add(NewElem);
                }
                else
                {
                    foreach (AutodiscoveryDomain Elem in pdsConfManager.ConfigPDS.Dns.Autodiscovery.DomainsToPublish)
                    {
                        RegisterInDomains.Add(Elem);
                    }
                }

                foreach (AutodiscoveryDomain Elem in RegisterInDomains)
                {
                    DNSApi.RegisterAutodiscoverData(WorkstationHostname, Elem.DnsName, Port,
                        pdsConfManager.ConfigPDS.Dns.Autodiscovery.Priority,
                        pdsConfManager.ConfigPDS.Dns.Autodiscovery.Weight,
                        pdsConfManager.ConfigPDS.Dns.Autodiscovery.TTL, true);
                }
            }
            catch (Exception ex)
            {
                EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_SRV_UPDATE_GENERAL(ex.Message);
            }
        }

        /// <summary>
        /// Recounts managed machines and users for every domain of every loaded forest and logs one
        /// detail event per domain. A failing domain is logged by name and the others still run.
        /// The outer catch only covers failures while walking the forests themselves.
        /// </summary>
        private void RefreshLicenseUsage()
        {
            DomainMap Forests = DomainMap.Instance;

            try
            {
                foreach (ForestInfo cForest in Forests)
                {
                    foreach (DomainInfo cDomain in cForest.forestDomains)
                    {
                        try
                        {
                            cDomain.CountManagedMachines();
                            cDomain.CountManagedUsers();

                            EVENTLOG_PUBLISHER.EventWrite_EVENT_LICENSE_DOMAIN_DETAILS(cDomain.DnsName,
                                cDomain.ManagedMachines, cDomain.ManagedUserAccounts);
                        }
                        catch (Exception ex)
                        {
                            EVENTLOG_PUBLISHER.EventWrite_EVENT_LICENSE_DOMAIN_ERROR(cDomain.DnsName,
                                ex.Message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EVENTLOG_PUBLISHER.EventWrite_EVENT_LICENSE_DOMAIN_GEN_ERR(ex.Message);
            }
        }

        /// <summary>
        /// Loads the domain map from the configured forest names, pauses 30 seconds, and then
        /// checks the licence once a day until stopped. Because the loop is a do-while, the first
        /// check runs straight after the pause. A stop that arrives during the pause is only seen
        /// at the wait after that first pass.
        /// </summary>
        private void LicenseValidation()
        {
            DomainMap Forests = DomainMap.Instance;
            // Array.ConvertAll maps each configured forest entry to its DnsName string. The map is
            // loaded only here, once per thread start.
            Forests.Load(new List<string>(Array.ConvertAll(pdsConfManager.ConfigPDS.SupportedForests, f => f.DnsName)));

            LicenseData License = LicenseData.Instance;

            Thread.Sleep(new TimeSpan(0, 0, 30));

            do
            {
                try
                {
                    License.Refresh();
                    RefreshLicenseUsage();

                    // The four failure statuses each log their cause followed by the same two
                    // usage events. Percentages use integer arithmetic that truncates: 37 machines
                    // on 50 seats gives 3700/50 = 74, and 33 on 200 gives 16. A status not listed
                    // here matches no case and logs nothing on that pass.
                    switch (License.Status)
                    {
                        case LicenseStatus.TamperedWith:
                            EVENTLOG_PUBLISHER.EventWrite_EVENT_LICENSE_TAMPERED(pdsConfManager.ConfigPDS.License.File);
                            EVENTLOG_PUBLISHER.EventWrite_EVENT_MACHINE_LICENSE_FREEWARE(License.Base.LicensedSeats,
                                Forests.ManagedMachines,
                                Forests.ManagedMachines * 100 / License.Base.LicensedSeats);
                            EVENTLOG_PUBLISHER.EventWrite_EVENT_MA_LICENSE_FREEWARE(License.ManagedAccounts.LicensedAccounts,
                                Forests.ManagedAccounts,
                                Forests.ManagedAccounts * 100 / License.ManagedAccounts.LicensedAccounts);
                            break;

                        case LicenseStatus.FileNotFound:
                            EVENTLOG_PUBLISHER.
                                EventWrite_EVENT_LICENSE_FILE_NOT_FOUND(pdsConfManager.
                                                                        ConfigPDS.License.
                                                                        File);
                            EVENTLOG_PUBLISHER.EventWrite_EVENT_MACHINE_LICENSE_FREEWARE(License.Base.LicensedSeats,
                                Forests.ManagedMachines,
                                Forests.ManagedMachines * 100 / License.Base.LicensedSeats);
                            EVENTLOG_PUBLISHER.EventWrite_EVENT_MA_LICENSE_FREEWARE(License.ManagedAccounts.LicensedAccounts,
                                Forests.ManagedAccounts,
                                Forests.ManagedAccounts * 100 / License.ManagedAccounts.LicensedAccounts);
                            break;

                        case LicenseStatus.NotFound:
                            EVENTLOG_PUBLISHER.EventWrite_EVENT_LICENSE_NOT_FOUND(pdsConfManager.
                                                                                  ConfigPDS.License.
                                                                                  File);
                            EVENTLOG_PUBLISHER.EventWrite_EVENT_MACHINE_LICENSE_FREEWARE(License.Base.LicensedSeats,
                                Forests.ManagedMachines,
                                Forests.ManagedMachines * 100 / License.Base.LicensedSeats);
                            EVENTLOG_PUBLISHER.EventWrite_EVENT_MA_LICENSE_FREEWARE(License.ManagedAccounts.LicensedAccounts,
                                Forests.ManagedAccounts,
                                Forests.ManagedAccounts * 100 / License.ManagedAccounts.LicensedAccounts);
                            break;

                        case LicenseStatus.Expired:
                            EVENTLOG_PUBLISHER.EventWrite_EVENT_LICENSE_EXPIRED(License.ExpirationTime);
                            EVENTLOG_PUBLISHER.EventWrite_EVENT_MACHINE_LICENSE_FREEWARE(License.Base.LicensedSeats,
                                Forests.ManagedMachines,
                                Forests.ManagedMachines * 100 / License.Base.LicensedSeats);
                            EVENTLOG_PUBLISHER.EventWrite_EVENT_MA_LICENSE_FREEWARE(License.ManagedAccounts.LicensedAccounts,
                                Forests.ManagedAccounts,
                                Forests.ManagedAccounts * 100 / License.ManagedAccounts.LicensedAccounts);
                            break;

                        case LicenseStatus.OK:
                            // The comparison ignores case under the current culture. A licence
                            // with no forest name skips the wrong-forest check.
                            string ThisForest = Forests.LocalForest.ForestName;

                            if (License.ForestName != null &&
                                !License.ForestName.Equals(ThisForest, StringComparison.CurrentCultureIgnoreCase))
                            {
                                EVENTLOG_PUBLISHER.EventWrite_EVENT_LICENSE_WRONG_FOREST(License.ForestName,
                                    ThisForest);
                            }

                            // The under-licensed flags come from the map after RefreshLicenseUsage
                            // has just recounted it. Each flag only adds a warning, and the
                            // validated event below is still written.
                            if (Forests.IsMachineUnderLicensed)
                            {
                                EVENTLOG_PUBLISHER.
                                    EventWrite_EVENT_MACHINE_LICENSE_TOO_SMALL(License.Base.LicensedSeats,
                                        Forests.ManagedMachines);
                            }

                            if (Forests.IsUserUnderLicensed)
                            {
                                EVENTLOG_PUBLISHER.
                                    EventWrite_EVENT_MA_LICENSE_TOO_SMALL(License.
                                                                          ManagedAccounts.LicensedAccounts,
                                                                          Forests.ManagedAccounts);
                            }

                            // Warns when expiry is within 45 days. For example, an expiry 30 days
                            // ahead minus 45 days falls 15 days in the past, which is earlier than
                            // now, so the warning is logged. An expiry 60 days ahead is not.
                            if (License.ExpirationTime - LicenseExpirationWarningThreshold < DateTime.Now)
                            {
                                EVENTLOG_PUBLISHER.
                                    EventWrite_EVENT_LICENSE_ALMOST_EXPIRED(License.ExpirationTime);
                            }

                            // Written on every OK pass, after any warnings, with the same
                            // truncated percentages as the failure cases.
                            EVENTLOG_PUBLISHER.EventWrite_EVENT_LICENSE_VALIDATED(License.ForestName,
                                License.Base.LicensedSeats,
                                Forests.ManagedMachines,
                                Forests.ManagedMachines * 100 / License.Base.LicensedSeats,
                                License.ManagedAccounts.LicensedAccounts,
                                Forests.ManagedAccounts,
                                Forests.ManagedAccounts * 100 /
                                License.ManagedAccounts.LicensedAccounts,
                                License.ExpirationTime);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Covers failures in Refresh, in usage counting or in event writing, and
                    // reports them with the licence file path. The loop still waits and tries
                    // again on the next interval.
                    EVENTLOG_PUBLISHER.
                        EventWrite_EVENT_LICENSE_GENERAL_ERROR(pdsConfManager.ConfigPDS.License.File,
                                                               ex.Message);
                }
            } while (!stopRequestedHandle.WaitOne(LicenseValidationInterval));
        }

        /// <summary>
        /// Each pass walks every configured container. It resolves the container's domain, reads
        /// the accounts whose passwords have expired, and sets a new encrypted password on each
        /// one, followed by an optional history cleanup. Failures are isolated at three levels:
        /// password set per account, history cleanup per account, and everything else per
        /// container.
        /// </summary>
        private void PasswordManagementWorker()
        {
            IKeyStore keyStore = KeyStoreProvider.Instance;
            PDSManagedAccounts conf =
                pdsConfManager.ConfigPDS.ManagedAccounts;
            // The configuration is read once when the thread starts, so changes need a restart.
            // The interval is in seconds, so 300 gives a five-minute wait between passes.
            TimeSpan interval = new TimeSpan(0, 0, (int)conf.PasswordManagementInterval);

            do
            {
                foreach (PDSManagedAccountsContainer cntnr in conf.Containers)
                {
                    try
                    {
                        // Takes the first forest whose map claims the container's DN. If none
                        // does, domain stays null and is passed on as null.
                        string domain = null;

                        foreach (ForestInfo forest in DomainMap.Instance)
                        {
                            DomainInfo dom = forest.GetDomainForDN(cntnr.DistinguishedName);

                            if (dom != null)
                            {
                                domain = dom.DnsName;
                                break;
                            }
                        }

                        List<string> expiredAccounts = DirectoryUtils.GetExpiredManagedAccounts(cntnr.DistinguishedName, domain);
                        // A container with no expired accounts creates no generator.
                        if (expiredAccounts.Count == 0) continue;

                        // One generator per container, built with that container's complexity and
                        // length and disposed once its accounts are done.
                        using (PasswordGenerator pwdGen = new PasswordGenerator((AdmPwd.Utils.PasswordComplexity)cntnr.PasswordComplexity, cntnr.PasswordLength))
                        {
                            foreach (string account in expiredAccounts)
                            {
                                uint id = cntnr.KeyId;
                                string pwd = pwdGen.GetPassword();
                                // The key id is passed by reference, so Encrypt may change it, and
                                // the changed value is stored with the password. Encryption is
                                // outside the inner try blocks, so a failure here skips the
                                // container's remaining accounts and is logged by the
                                // container-level catch.
                                string encryptedPassword = keyStore.Encrypt(ref id, pwd);

                                try
                                {
                                    // The new expiry is relative to this moment; a PasswordAge of
                                    // 1440 minutes puts it one day ahead.
                                    DirectoryUtils.SetManagedAccountPassword(account, id, pwd, encryptedPassword, domain,
                                        DateTime.Now.AddMinutes(cntnr.PasswordAge), cntnr.PasswordHistory);

                                    EVENTLOG_PUBLISHER.EventWrite_EVENT_MA_PASSWORD_UPDATED(account);
                                }
                                catch (Exception ex)
                                {
                                    EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_MA_PASSWORD_UPDATED(account,
                                        ex.Message);
                                }

                                try
                                {
                                    // Runs even when setting the password just failed. Cleanup
                                    // needs both history enabled and a positive length.
                                    if (cntnr.PasswordHistoryLength > 0 && cntnr.PasswordHistory)
                                    {
                                        PasswordCleanupStatus status = DirectoryUtils.
                                            CleanPasswordHistory(account, domain, cntnr.PasswordHistoryLength);

                                        EVENTLOG_PUBLISHER.
                                            EventWrite_EVENT_MA_PWD_HISTORY_UPDATED(account,
                                                                                    status.
                                                                                    PasswordsPreserved);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    EVENTLOG_PUBLISHER.
                                        EventWrite_EVENT_ERR_MA_PWD_HISTORY_UPDATED(account,
                                                                                    ex.Message);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_MA_PWD_MGMT(ex.Message);
                    }
                }
            } while (!stopRequestedHandle.WaitOne(interval));
        }

        /// <summary>
        /// The existing comments cover the cleanup and reset. After them it opens the PDS host,
        /// then the reporting host, and starts the password and licence threads. The DNS thread is
        /// added only for a positive interval, and the started event is then logged.
        /// </summary>
        protected override void OnStart(string [] args)
        {
            // Hosts left from an earlier start are closed first, so calling Start again does not
            // leave two listeners open. A host that failed to open is faulted and can only be aborted.
            if (pdsHost != null)
            {
                if (pdsHost.State == CommunicationState.Faulted) pdsHost.Abort(); else pdsHost.Close();
            }

            if (clientReportingHost != null)
            {
                if (clientReportingHost.State == CommunicationState.Faulted) clientReportingHost.Abort(); else clientReportingHost.Close();
            }

            // A stop before this start left the handle set; the workers wait on it again.
            stopRequestedHandle.Reset();

            // Makes relative paths resolve against the folder the service binary sits in, not the
            // directory the process was started from.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);

            // Holds the name of the host being opened, so the error event says which one failed. A
            // failure on the PDS host skips opening the reporting host, and the threads are still
            // started.
            string name = null;

            try
            {
                name = "PDS";
                pdsHost = new ServiceHost(typeof(AdmPwdPds));
                pdsHost.Open();

                name = "CentralizedReporting";
                clientReportingHost = new ServiceHost(typeof(ClientReportingService));
                clientReportingHost.Open();
            }
            catch (Exception ex)
            {
                EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_OPEN_SERVICE_LISTENER(name, ex.Message);
            }

            Thread.Sleep(new TimeSpan(0, 0, 1));

            PasswordManagementThread = new Thread(PasswordManagementWorker);
            PasswordManagementThread.Start();

            LicenseValidationThread = new Thread(LicenseValidation);
            LicenseValidationThread.Start();

            // The interval is read in seconds from configuration. Zero means no DNS thread is
            // created, so DNS records are neither published nor refreshed.
            RegistrationInterval = new TimeSpan(0, 0,
                pdsConfManager.ConfigPDS.Dns.Autodiscovery.RegistrationInterval);

            if (RegistrationInterval.TotalSeconds > 0)
            {
                DnsRegistrationThread = new Thread(this.RegisterAutodiscoveryRecord);
                DnsRegistrationThread.Start();
            }

            EVENTLOG_PUBLISHER.EventWrite_EVENT_SERVICE_STARTED();
        }

        /// <summary>
        /// The order matters. The stop event comes first, then the DNS thread is joined, then
        /// records are withdrawn while pdsHost still gives the port, and the hosts are closed last.
        /// The licence and password threads are signalled but not joined.
        /// </summary>
        protected override void OnStop()
        {
            // The stop signal is raised before the records are withdrawn, and a registration
            // thread in the middle of a pass is waited for, so it does not publish again.
            stopRequestedHandle.Set();
            if (DnsRegistrationThread != null)
                DnsRegistrationThread.Join();

            // Withdrawal is opt-in through configuration. Without it, records published earlier
            // are left in DNS.
            if (pdsConfManager.ConfigPDS.Dns.Autodiscovery.UnregisterOnShutdown)
            {
                UnregisterAutodiscoveryRecord();
            }

			if (pdsHost != null)
			{
				if (pdsHost.State == CommunicationState.Faulted) pdsHost.Abort(); else pdsHost.Close();
				// Clearing the reference lets a later OnStart skip the close step for this host.
				pdsHost = null;
			}

			if (clientReportingHost != null)
			{
				if (clientReportingHost.State == CommunicationState.Faulted) clientReportingHost.Abort(); else clientReportingHost.Close();
				// Cleared for the same reason as pdsHost above.
				clientReportingHost = null;
			}
			
			EVENTLOG_PUBLISHER.EventWrite_EVENT_SERVICE_STOPPED();
        }

        /// <summary>
        /// Manual reset, so once OnStop sets it, every later WaitOne on it returns true at once until
        /// the next start resets it. The DNS, licence and password loops all share it, and each
        /// exits on its next wait.
        /// </summary>
        private readonly EventWaitHandle stopRequestedHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
        private Thread DnsRegistrationThread;
        private TimeSpan RegistrationInterval;
        /// <summary>
        /// The wait between licence checks, also applied after a failed check.
        /// </summary>
        private TimeSpan LicenseValidationInterval = new TimeSpan(24, 0, 0);
        /// <summary>
        /// How far ahead of expiry the almost-expired warning begins.
        /// </summary>
        private TimeSpan LicenseExpirationWarningThreshold = new TimeSpan(45, 0, 0, 0);
        private Thread LicenseValidationThread;
        private Thread PasswordManagementThread;
        /// <summary>
        /// The shared configuration singleton. Every loop reads its settings through this field.
        /// </summary>
        private PDSConfigurationManager pdsConfManager = PDSConfigurationManager.Instance;
        /// <summary>
        /// Static, so these host references are shared by all instances of this class and outlive
        /// any single instance.
        /// </summary>
        internal static ServiceHost pdsHost;
        internal static ServiceHost clientReportingHost;

        /// <summary>
        /// Disposes the component container created in InitializeComponent only on an explicit
        /// dispose, and then lets ServiceBase release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Creates the component container that Dispose releases and sets the name the service is
        /// registered under.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			this.ServiceName = "AdmPwd.PDS";
		}
    }
}
