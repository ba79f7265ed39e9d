/*
 * Keeps one process-wide list of forests, filled by Load, and answers questions across all of
 * them. It sums managed machine and account totals from every forest, finds the domain that holds
 * a distinguished name, and checks whether a DNS name belongs to a loaded domain. The totals are
 * compared with the limits in LicenseData.Instance. When a total exceeds its limit, the
 * ShallFulfill methods refuse a random share of requests and remember the refused IDs. The shared
 * instance starts empty, so lookups find nothing until Load has run.
 */
using System.Collections.Generic;
using System.Linq;
using AdmPwd.PDS.Logging;
using AdmPwd.PDS.Ldap;
using System;
using System.DirectoryServices.Protocols;

namespace AdmPwd.PDS
{
    public class DomainMap : List<ForestInfo>
    {
        public static DomainMap Instance => _instance;

        public uint ManagedMachines
        {
            get
            {
                return (uint)this.Sum(x => x.ManagedMachines);
            }
        }

        public uint ManagedMachinesTotal
        {
            get
            {
                return (uint)this.Sum(x => x.ManagedMachinesTotal);
            }
        }

        public uint ManagedAccounts
        {
            get
            {
                return (uint)this.Sum(x => x.ManagedAccounts);
            }
        }

        public ForestInfo LocalForest
        {
            get
            {
                // Null when no loaded forest was flagged as the caller's own, for example when
                // loading the local forest failed in Load.
                return this.Where(x => x.IsCallersLocalForest).FirstOrDefault();
            }
        }
        public bool IsMachineUnderLicensed
        {
            get
            {
                return (this.ManagedMachines > LicenseData.Instance.Base.LicensedSeats);
            }
        }

        public bool IsUserUnderLicensed
        {
            get
            {
                return (this.ManagedAccounts > LicenseData.Instance.ManagedAccounts.LicensedAccounts);
            }
        }

        /// <summary>
        /// These lists are only added to, and neither Load nor Clear empties them. A refused ID is
        /// therefore denied on every later call while the matching total stays above its limit.
        /// </summary>
        private List<string> ComputersWithoutLicense = new List<string>();
        private List<string> UsersWithoutLicense = new List<string>();
        /// <summary>
        /// Asks each forest in list order and returns the first match, or null when no forest has a
        /// domain whose DN equals the DC= tail of dn.
        /// </summary>
        public DomainInfo GetDomainForDN(string dn)
        {
            DomainInfo domain = null;
            foreach (ForestInfo f in this)
            {
                domain = f.GetDomainForDN(dn);
                if (domain != null)
                    return domain;
            }
            return null;
        }

        public bool IsForestSupported(string forestDnsName)
        {
            // A null or empty name counts as supported. Otherwise the name is compared without
            // case against the DNS name of every domain in every forest, not only the root
            // domains.
            if (string.IsNullOrEmpty(forestDnsName))
                return true;
            foreach (ForestInfo f in this)
            {
                if (f.forestDomains.Where(x => String.Compare(x.DnsName, forestDnsName, StringComparison.CurrentCultureIgnoreCase)==0).FirstOrDefault() != null)
                    return true;
            }
            return false;
        }

        public bool ShallFulfillMachineRequest(string computerID)
        {
            if (!IsMachineUnderLicensed)
                return true;
            if (ComputersWithoutLicense.Contains(computerID, StringComparer.CurrentCultureIgnoreCase))
                return false;
            // Example: with 30 managed machines and 25 seats, rnd.Next(30) draws 0..29. Draws of
            // 26..29, about 4 in 30, refuse the request and cache the ID.
            Random rnd = new Random();
            if (rnd.Next((int)ManagedMachines) > LicenseData.Instance.Base.LicensedSeats)
            {
                ComputersWithoutLicense.Add(computerID);
                return false;
            }

            return true;
        }

        public bool ShallFulfillManagedAccountRequest(string accountId)
        {
            if (!IsUserUnderLicensed)
                return true;
            if (UsersWithoutLicense.Contains(accountId, StringComparer.CurrentCultureIgnoreCase))
                return false;
            Random rnd = new Random();
            // The +1 makes the draw range 0..ManagedAccounts inclusive. With 3 managed accounts
            // and 1 licensed, draws of 2 or 3 refuse, which is half of new requests.
            if ((rnd.Next((int)ManagedAccounts+1)) > LicenseData.Instance.ManagedAccounts.LicensedAccounts)
            {
                UsersWithoutLicense.Add(accountId);
                return false;
            }

            return true;
        }
        public void Load(List<string> ForestNames)
        {
            // Rebuilds the list from scratch. A forest whose GetForest throws is logged and left
            // out, and the remaining names still load.
            this.Clear();
            foreach (string dnsName in ForestNames)
                try {
                    Add(ForestInfo.GetForest(dnsName));
                } catch (Exception ex) {
                    EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_FOREST_LOAD(dnsName, ex.Message);
                }
            try {
                // Adds the caller's own forest, read with an empty DNS name, only when none of the
                // named forests turned out to be it. A failure here is logged and leaves
                // LocalForest null.
                if (this.Where(x => x.IsCallersLocalForest).FirstOrDefault() == null)
                    Add(ForestInfo.GetForest(String.Empty));
            } catch (Exception ex) {
                EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_LOCAL_FOREST_LOAD(ex.Message);
            }
        }
        public new void Clear()
        {
            base.Clear();
        }
        protected static DomainMap _instance = new DomainMap();
    }
}
