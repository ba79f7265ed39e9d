/*
 * Holds the forests being served, one ForestInfo per entry, as a single shared instance, and
 * tracks licensing next to them. GetLicense reads a signed XML license, checks its signature with
 * a built-in public key chosen by the file's version attribute, and sets the seat count, expiry
 * and licensed forest name. Every failing path falls back to the free seat count. Load rebuilds
 * the forest list and picks the caller's local forest, and lookups by DN or forest name walk the
 * forests in list order.
 */
using AdmPwd.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace AdmPwd.PDS
{
    public class DomainMap : List<ForestInfo>
    {
        /// <summary>
        /// Seat count used whenever no valid, unexpired license is loaded. The constructor also
        /// starts with it.
        /// </summary>
        protected const uint _freeUsageThreshold = 25;
        private const int StaleComputerThreshold = 60;

        public uint FreeUsageThreshold { get { return _freeUsageThreshold;  } }

        /// <summary>
        /// Sum of ManagedMachines over all forests, recomputed on every read.
        /// </summary>
        public uint LicenseUsage
        {
            get
            {
                return (uint)this.Sum(x => x.ManagedMachines);
            }
        }

        public uint LicenseUsageTotal
        {
            get
            {
                return (uint)this.Sum(x => x.ManagedMachinesTotal);
            }
        }

        public uint LicenseCount { get { return _licenses;  } }
        public DateTime LicenseExpires { get { return _licenseExpires; } }
        public string LicensedForestName { get { return _licensedForestName; } }
        public ForestInfo LocalForest { get { return _localForest; } }
        /// <summary>
        /// Compares the stored _totalLicenseUsage, not LicenseUsage, with the seat count.
        /// </summary>
        public bool IsUnderLicensed { get { return _totalLicenseUsage > _licenses; } }
        public bool IsLicenseExpired { get { return _licenseExpires < DateTime.Now; } }

        /// <summary>
        /// Maps a license file's version attribute to the base64 public key blob that GetLicense
        /// imports.
        /// </summary>
        Dictionary<string, string> LicenseValidationKeys = new Dictionary<String, String>();
        /// <summary>
        /// Computers refused once stay refused for the life of this instance. Clear does not empty
        /// this list.
        /// </summary>
        List<string> ComputersWithoutLicense = new List<string>();

        protected uint _licenses = 25;
        protected uint _totalLicenseUsage;
        protected DateTime _licenseExpires;
        protected string _licensedForestName;

        protected ForestInfo _localForest;

        public static DomainMap Instance { get { return _instance; } }
        /// <summary>
        /// Created on first use of the class. The protected constructor leaves only subclasses able
        /// to make more.
        /// </summary>
        protected static DomainMap _instance = new DomainMap();
        
        protected DomainMap()
        {
            _licenses = this.FreeUsageThreshold;

            this.LicenseValidationKeys.Add("1", "UlNBMQAIAAADAAAAAAEMNUCNWTIKQFHIHWRR1SVlVZsz5ayP935nQEw4lbcQzBRAqasvwHdNZnknUEwdIuIcKqwBWC/QsCCf2bsFtD2oiO3hEjsd/YSp0gTkC6m2MGkm4NUvvXD5LOuhnNMCEgAqMFK5734k8Gk2y55/QWf1EIOaNmMcCT7R5JF6WUYA3e93i9OWNDC0MCdtLzI/XERwMD3devIdnkpP2yzpHn5SgwHb1Lku5LalWKeD4N9AdusuI/LUsvCelJkYY3M8cJF0rOLWomvy1HVjxi+fB70ID4FTwu0S/RePgkabQRJVGK+g2EApVGPvb87oIrTBe6iEhylNJsPz8zrVOX87si0lTn+08hd0q1HmxNOzft==");
        }

        /// <summary>
        /// Returns the first domain any forest reports for the DN, in list order, or null when no
        /// forest does.
        /// </summary>
        public DomainInfo GetDomainForDN(string dn)
        {
            DomainInfo domain = null;
            foreach(ForestInfo forest in (this))
            {
                domain = forest.GetDomainForDN(dn);
                if (domain != null)
                {
                    return domain;
                }
            }
            return null;
        }

        /// <summary>
        /// Compares the name, ignoring case, with each entry of each forest's forestDomains, so any
        /// domain name in a loaded forest is accepted.
        /// </summary>
        public bool IsForestSupported(string forestDnsName)
        {
            // If forest Name is not provided metcshining forest shall not be considered.
            if (string.IsNullOrEmpty(forestDnsName))
            {
                return true;
            }

            // lookup at each Forest
            foreach (ForestInfo forest in (this))
            {
                // get the forest Info
                if (forest.forestDomains.Where(x => string.Compare(x.DnsName, forestDnsName, StringComparison.CurrentCultureIgnoreCase) == 0).FirstOrDefault() != null)
                {
                    // Found the forest.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Serves every request while not under-licensed. Otherwise a computer refused before is
        /// refused again, and a new one is refused at random and then remembered. With 40 in use
        /// and 25 seats, Next(40) yields 0 to 39, so the 14 values 26 to 39 refuse.
        /// </summary>
        public bool ShallFulfillRequest(string computerID)
        {
            if (!this.IsUnderLicensed)
            {
                return true;
            }

            if (ComputersWithoutLicense.Contains(computerID, StringComparer.CurrentCultureIgnoreCase))
            {
                return false;
            }

            Random rand = new Random();
            if (rand.Next((int)_totalLicenseUsage) > _licenses)
            {
                ComputersWithoutLicense.Add(computerID);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each name adds one ForestInfo, in the given order, after the earlier contents are
        /// dropped.
        /// </summary>
        public void Load(List<string> ForestNames)
        {
            // Clear the domainlist
            Clear();

            foreach (string forest in ForestNames)
                this.Add(ForestInfo.GetForest(forest));

            //  find the local forest that has at least one domain marked as local domain.
            ForestInfo localForest = this.Where(x => x.IsCallersLocalForest).FirstOrDefault();
            
            if (localForest == null)
            {
                // Create a blank forest for the callers forest.
                localForest = ForestInfo.GetForest(string.Empty);
                Add(localForest);
            }

            // Store the local forest to be accessible by runner.
            _localForest = localForest;
        }

        /// <summary>
        /// Every outcome other than OK sets _licenses to the free threshold. The signature is
        /// checked before any license value is read, so seats, expiry and forest name come only
        /// from a document whose signature matched.
        /// </summary>
        public LicenseStatus GetLicense(string licenseFile)
        {
            //  currently we support only one possible license
            XmlDocument licenseXmlDoc = new XmlDocument();
            try
            {
                // A null resolver keeps the loader from fetching external resources the XML refers
                // to.
                licenseXmlDoc.XmlResolver = null;
                licenseXmlDoc.PreserveWhitespace = false;
                // Only a missing file is caught here, and other load errors propagate to the
                // caller.
                licenseXmlDoc.Load(licenseFile);
            }
            catch(FileNotFoundException)
            {
                _licenses = this.FreeUsageThreshold;
                return LicenseStatus.FileNotFound;
            }

            //  read license expiration timestamp and licensed seats
            XmlNode licenseDataNode = licenseXmlDoc.SelectSingleNode("/licenseData");
            if (licenseDataNode == null || licenseDataNode.Attributes["version"] == null)
            {
                _licenses = this.FreeUsageThreshold;
                return LicenseStatus.TamperedWith;
            }

            // The version attribute selects which stored key verifies the signature.
            using (CngKey key = CngKey.Import(Convert.FromBase64String(LicenseValidationKeys[licenseDataNode.Attributes["version"].Value]), CngKeyBlobFormat.GenericPublicBlob))
            {
                using (RSACng eccs = new RSACng(key))
                {
                    SignedXml signedLicense = new SignedXml(licenseXmlDoc);
                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(licenseXmlDoc.NameTable);
                    nsmgr.AddNamespace("sig", "http://www.w3.org/2000/09/xmldsig#");
                    // The Signature element must sit directly under the root, in the XML-DSig
                    // namespace.
                    XmlNode node = licenseXmlDoc.SelectSingleNode("/licenseData/sig:Signature", nsmgr);
                    if (node == null)
                    {
                        _licenses = this.FreeUsageThreshold;
                        return LicenseStatus.TamperedWith;
                    }
                    
                    signedLicense.LoadXml(node as XmlElement);
                    if (!signedLicense.CheckSignature(eccs))
                    {
                        _licenses = this.FreeUsageThreshold;
                        return LicenseStatus.TamperedWith; // The signature doesn't match
                    }
                }
            }

            XmlNode baseLicense = licenseXmlDoc.SelectSingleNode("/licenseData/licenses/license[@sku='base_license']");
            if (baseLicense == null)
            {
                _licenses = this.FreeUsageThreshold;
                return LicenseStatus.NotFound;
            }

            long expiration = 0;
            // An unparsable value leaves zero, which is the file-time epoch and so reads as
            // expired.
            long.TryParse(baseLicense.Attributes["licenseExpires"].Value, out expiration);
            _licenseExpires = DateTime.FromFileTimeUtc(expiration);

            // A failed parse sets _licenses to zero.
            uint.TryParse(baseLicense.Attributes["seats"].Value, out _licenses);
            _licensedForestName = baseLicense.Attributes["forest"].Value;

            // Seats and forest name are already stored when expiry is detected, and only the seat
            // count falls back.
            if (this.IsLicenseExpired)
            {
                // Limit functionality.
                _licenses = this.FreeUsageThreshold;
                return LicenseStatus.Expired;
            }

            return LicenseStatus.OK;
        }

        /// <summary>
        /// Hides List.Clear so it also drops the licensed forest name and local forest, while seats
        /// and expiry are kept. A call through a List&lt;ForestInfo&gt; reference reaches only the
        /// base Clear.
        /// </summary>
        public new void Clear()
        {
            base.Clear();

            _licensedForestName = null;
            _localForest = null;
        }
    }
}
