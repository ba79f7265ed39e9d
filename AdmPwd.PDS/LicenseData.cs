/*
 * Holds the license limits that DomainMap checks against. The limits start at free defaults and
 * are replaced by Refresh from a signed XML license file named in the PDS configuration. Refresh
 * loads the file, picks a public key by the file's version attribute and verifies the XML
 * signature. It then reads the base, managed-account and key store entries and sets Status to
 * report the outcome. An expired license resets the seat and account limits to the free defaults.
 * The shared instance is built, including one Refresh, when the type is initialized.
 */
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System;
using System.DirectoryServices;
using System.Collections.Generic;
using AdmPwd.PDS.Config;

namespace AdmPwd.PDS
{
    public class LicenseData
    {
        static readonly uint FreeMachines = 25;
        static readonly uint FreeManagedUsers = 1;
        public string ForestName;
        public DateTime ExpirationTime;
        public bool IsExpired => ExpirationTime < DateTime.Now;

        private Dictionary<string, string> LicenseValidationKeys = new Dictionary<string, string> ();

        public static LicenseData Instance { get; } = new LicenseData();

        /// <summary>
        /// Early returns in Refresh change only Status. Limits read by an earlier successful
        /// Refresh stay in place.
        /// </summary>
        public LicenseStatus Status = LicenseStatus.NotFound;
        public BaseLicense Base = new BaseLicense() { LicensedSeats = FreeMachines };
        public ManagedAccountsLicense ManagedAccounts = new ManagedAccountsLicense() { LicensedAccounts = FreeManagedUsers };
        public KeyStoreLicense KeyStore = new KeyStoreLicense() { KeyStoreType = LicensedKeyStoreType.Free };

        protected LicenseData()
        {
            LicenseValidationKeys.Add("1", "UlNBMQAIAAADAAAAAAEMNUCNWTIKQFHIHWRR1SVlVZsz5ayP935nQEw4lbcQzBRAqasvwHdNZnknUEwdIuIcKqwBWC/QsCCf2bsFtD2oiO3hEjsd/YSp0gTkC6m2MGkm4NUvvXD5LOuhnNMCEgAqMFK5734k8Gk2y55/QWf1EIOaNmMcCT7R5JF6WUYA3e93i9OWNDC0MCdtLzI/XERwMD3devIdnkpP2yzpHn5SgwHb1Lku5LalWKeD4N9AdusuI/LUsvCelJkYY3M8cJF0rOLWomvy1HVjxi+fB70ID4FTwu0S/RePgkabQRJVGK+g2EApVGPvb87oIrTBe6iEhylNJsPz8zrVOX87si0lTn+08hd0q1HmxNOzft==");
            Refresh();
        }
        public void Refresh()
        {
            PDSConfigurationManager config = PDSConfigurationManager.Instance;
            XmlDocument xmldoc = new XmlDocument();
            try
            {
                // Without a resolver, DTDs and external entities referenced by the file are not
                // fetched.
                xmldoc.XmlResolver = null;
                xmldoc.PreserveWhitespace = false;
                // Only FileNotFoundException is caught. Other load errors, such as malformed XML
                // or a missing directory, reach the caller; on the first call that caller is the
                // constructor.
                xmldoc.Load(config.ConfigPDS.License.File);
            }
            catch (FileNotFoundException)
            {
                Status = LicenseStatus.FileNotFound;
                return;
            }
            XmlNode licenseDataNode = xmldoc.SelectSingleNode("/licenseData");
            if (null == licenseDataNode || null == licenseDataNode.Attributes["version"])
            {
                Status = LicenseStatus.TamperedWith;
                return;
            }
            // The version attribute selects the key from LicenseValidationKeys. The key blob is
            // imported as a CNG public key and wrapped for RSA signature checking.
            using (CngKey publicKey = CngKey.Import(Convert.FromBase64String(LicenseValidationKeys[licenseDataNode.Attributes["version"].Value]), CngKeyBlobFormat.GenericPublicBlob))
            using (RSACng licenseCertificatePublicKey = new RSACng(publicKey))
            {
                SignedXml signedXml = new SignedXml(xmldoc);
                XmlNamespaceManager nsmngr = new XmlNamespaceManager(xmldoc.NameTable);
                nsmngr.AddNamespace("sig", "http://www.w3.org/2000/09/xmldsig#");
                // Only a Signature element directly under licenseData is used. The references
                // inside that signature decide which parts of the document it covers.
                XmlNode sigNode = xmldoc.SelectSingleNode("/licenseData/sig:Signature", nsmngr);
                if (null == sigNode)
                {
                    Status = LicenseStatus.TamperedWith;
                    return;
                }
                signedXml.LoadXml((XmlElement)sigNode);

                if (!signedXml.CheckSignature(licenseCertificatePublicKey))
                {
                    Status = LicenseStatus.TamperedWith;
                    return;
                }
            }
            XmlNode licenseNode = xmldoc.SelectSingleNode("/licenseData/licenses/license[@sku='base_license']");
            if (null == licenseNode)
            {
                Status = LicenseStatus.NotFound;
                return;
            }

            Int64 t;
            // Parse results are not checked. An unparsable expiry leaves t at 0, a file time in
            // 1601, so the license counts as expired. An unparsable seat count sets LicensedSeats
            // to 0.
            Int64.TryParse(licenseNode.Attributes["licenseExpires"].Value, out t);
            ExpirationTime = DateTime.FromFileTimeUtc(t);
            uint.TryParse(licenseNode.Attributes["seats"].Value, out Base.LicensedSeats);
            ForestName = licenseNode.Attributes["forest"].Value;

            // The managed_accounts and keystore_license entries are optional. Without them, the
            // account limit and key store type keep their current values.
            licenseNode = xmldoc.SelectSingleNode("/licenseData/licenses/license[@sku='managed_accounts']");
            if (licenseNode != null)
                uint.TryParse(licenseNode.Attributes["count"].Value, out ManagedAccounts.LicensedAccounts);

            licenseNode = xmldoc.SelectSingleNode("/licenseData/licenses/license[@sku='keystore_license']");
            if (licenseNode != null)
            {
                string keyStoreType = licenseNode.Attributes["keyStoreType"].Value;
                if (keyStoreType == "CryptomathicCSGKeyStore")
                    KeyStore.KeyStoreType = LicensedKeyStoreType.CryptomathicCSGKeyStore;
            }
            // Expiry resets only the seat and account limits. ForestName, ExpirationTime and the
            // key store type read from the file are kept.
            if (IsExpired)
            {
                Base.LicensedSeats = FreeMachines;
                ManagedAccounts.LicensedAccounts = FreeManagedUsers;
                Status = LicenseStatus.Expired;
            }
            else
                Status = LicenseStatus.OK;

        }
    }

    public class BaseLicense
    {
        public uint LicensedSeats;
    }

    public class ManagedAccountsLicense
    {
        public uint LicensedAccounts;
    }

    public class KeyStoreLicense
    {
        public LicensedKeyStoreType KeyStoreType;
    }

    /// <summary>
    /// Key store licensed by the keystore_license entry; Free without one.
    /// </summary>
    public enum LicensedKeyStoreType
    {
        Free,
        CryptomathicCSGKeyStore
    }

}
