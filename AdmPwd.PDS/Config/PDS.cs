/*
 * Keeps the service settings as one XML-serialized object graph and edits its forests, SID
 * mappings, mandatory groups and managed-account containers. Each list is replaced rather than
 * changed in place: entries are added with Concat and removed with Where, then turned back into a
 * new array. Forest and container lookups ignore case using the current culture, while SIDs are
 * parsed and compared as SecurityIdentifier values. PDSConfigurationManager gives every caller the
 * same shared object, so a change made by one caller is visible to all the others before it is
 * saved.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Xml.Serialization;

namespace AdmPwd.PDS.Config
{
    /// <summary>
    /// Root of the service settings: one XML file, read once into Instance and written back by
    /// Save. The file is AdmPwd.PDS.Settings.xml in the service's base folder, unless the
    /// ADMPWD_PDS_SETTINGS environment variable names another. A missing file gives the defaults.
    /// The Add/Set/Remove methods save the file themselves; after setting properties directly,
    /// call Save.
    /// </summary>
    [XmlRoot("PDS")]
    [DesignerCategoryAttribute("code")]
    [Serializable()]
    public class PDS
    {
        /// <summary>
        /// Each array item is written as a Forest element inside the SupportedForests element.
        /// </summary>
        [XmlArrayItemAttribute("Forest", IsNullable = false)]
        public PDSForest[] SupportedForests { get; set; }
        public PDSAccessControl AccessControl { get; set; }
        public PDSDns Dns { get; set; }
        public PDSLicense License { get; set; }
        public PDSAdmin PDSAdmin { get; set; }
        public PDSKeyStoreType KeyStore { get; set; }
        public PDSFileSystemKeyStore FileSystemKeyStore { get; set; }
        public PDSManagedAccounts ManagedAccounts { get; set; }

        /// <summary>
        /// The file this object was read from and is saved to.
        /// </summary>
        [XmlIgnore]
        public string FileName { get; private set; }

        /// <summary>
        /// The static initializer runs Load once, the first time the PDS type is used. If Load
        /// throws, for example on malformed XML, every later use of the type fails with a
        /// TypeInitializationException. When the environment variable is unset, the ?? falls back
        /// to the file in the base folder.
        /// </summary>
        public static PDS Instance { get; } = Load(Environment.GetEnvironmentVariable("ADMPWD_PDS_SETTINGS") ??
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AdmPwd.PDS.Settings.xml"));

        /// <summary>
        /// XmlSerializer also calls this constructor before it fills in the elements it finds, so a
        /// section missing from the file keeps the empty object set here instead of becoming null.
        /// </summary>
        public PDS()
        {
            SupportedForests = new PDSForest[0];
            AccessControl = new PDSAccessControl();
            Dns = new PDSDns();
            License = new PDSLicense();
            PDSAdmin = new PDSAdmin();
            KeyStore = new PDSKeyStoreType();
            FileSystemKeyStore = new PDSFileSystemKeyStore();
            ManagedAccounts = new PDSManagedAccounts();
        }

        public static PDS Load(string fileName)
        {
            PDS pds = new PDS();
            if (File.Exists(fileName))
            {
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    // Malformed XML throws here, with no catch, so the defaults object is
                    // discarded and the exception reaches the caller.
                    pds = (PDS)new XmlSerializer(typeof(PDS)).Deserialize(fs);
                }
            }
            // FileName is set even when the file was missing, so the first Save creates the file
            // there. A relative name is resolved against the current directory as it is at load
            // time.
            pds.FileName = Path.GetFullPath(fileName);
            return pds;
        }

        public void Save()
        {
            // Only the write itself is inside the lock, so two Save calls on the same instance
            // cannot interleave their output in the file.
            lock (this)
            {
                // FileMode.Create truncates an existing file, so each save writes the complete
                // settings from scratch.
                using (FileStream fs = new FileStream(FileName, FileMode.Create))
                {
                    new XmlSerializer(typeof(PDS)).Serialize(fs, this);
                }
            }
        }

        PDSForest GetForest(string dnsName)
        {
            // Entries whose DnsName is null never match. If two entries share a name, only the
            // first is returned.
            PDSForest forest = SupportedForests.FirstOrDefault(x => x.DnsName != null && x.DnsName.Equals(dnsName, StringComparison.CurrentCultureIgnoreCase));
            if (forest == null) throw new ArgumentException($"Forest not found: {dnsName}");
            return forest;
        }

        public void AddSupportedForest(string dnsName)
        {
            // The name is not checked for duplicates, and the new forest has no credentials. For
            // example, adding "b" to [a] gives [a, b].
            SupportedForests = SupportedForests.Concat(new[] { new PDSForest() { DnsName = dnsName } }).ToArray();
            Save();
        }

        public void AddSupportedForest(string dnsName, uint keyId, string user, string password, bool overrideForestName)
        {
            // KeyIdSpecified follows XmlSerializer's Specified convention, so setting it to true
            // makes KeyId appear in the file.
            SupportedForests = SupportedForests.Concat(new[] { new PDSForest() { DnsName = dnsName, KeyId = keyId, KeyIdSpecified = true, User = user, Password = password, OverrideForestName = overrideForestName } }).ToArray();
            Save();
        }

        /// <summary>
        /// Without credentials, the forest's stored credentials are cleared.
        /// </summary>
        public void SetSupportedForest(string dnsName)
        {
            // An unknown name throws here before any field changes, so nothing is saved.
            PDSForest forest = GetForest(dnsName);
            forest.User = null;
            forest.Password = null;
            // Clearing KeyIdSpecified keeps KeyId out of the file, so the stored 0 is never
            // written.
            forest.KeyId = 0;
            forest.KeyIdSpecified = false;
            Save();
        }

        public void SetSupportedForest(string dnsName, uint keyId, string user, string password)
        {
            PDSForest forest = GetForest(dnsName);
            forest.User = user;
            forest.Password = password;
            forest.KeyId = keyId;
            forest.KeyIdSpecified = true;
            Save();
        }

        /// <summary>
        /// Adds the forest, or replaces its credentials when it is already there. Does not save.
        /// </summary>
        public void UpsertForest(SupportedForest forest)
        {
            // This is the same lookup as GetForest, but a miss creates a new entry instead of
            // throwing.
            PDSForest f = SupportedForests.FirstOrDefault(x => x.DnsName != null && x.DnsName.Equals(forest.ForestName, StringComparison.CurrentCultureIgnoreCase));
            if (f == null)
            {
                f = new PDSForest() { DnsName = forest.ForestName };
                SupportedForests = SupportedForests.Concat(new[] { f }).ToArray();
            }
            f.User = forest.User;
            f.Password = forest.Password;
            // A KeyId of 3 is stored as 3 and marked specified. A null KeyId is stored as 0 and
            // left unspecified.
            f.KeyId = forest.KeyId ?? 0;
            f.KeyIdSpecified = forest.KeyId.HasValue;
        }

        public void RemoveSupportedForest(string dnsName)
        {
            // Every entry with that name is removed, unlike GetForest, which finds only the first.
            // An unknown name removes nothing but still saves, a null dnsName throws a
            // NullReferenceException, and entries with a null DnsName are always kept.
            SupportedForests = SupportedForests.Where(x => !dnsName.Equals(x.DnsName, StringComparison.CurrentCultureIgnoreCase)).ToArray();
            Save();
        }

        /// <summary>
        /// SIDs are compared and stored in their parsed form, so a malformed SID throws here.
        /// </summary>
        PDSSidMapping GetSidMapping(string primarySid)
        {
            SecurityIdentifier sid = new SecurityIdentifier(primarySid);
            return AccessControl.SidMappings.FirstOrDefault(x => sid.Equals(x.PrimarySid));
        }

        public void AddSidMapping(string primarySid, string mappedSid, string description)
        {
            // Only the primary SID must be unique, so two primary SIDs may map to the same mapped
            // SID.
            if (GetSidMapping(primarySid) != null) throw new ArgumentException($"SID mapping already exists: {primarySid}");
            // Both SIDs are parsed before the list changes, so a malformed mappedSid throws and
            // leaves the mappings as they were.
            PDSSidMapping mapping = new PDSSidMapping() { PrimarySid = new SecurityIdentifier(primarySid), MappedSid = new SecurityIdentifier(mappedSid), Description = description };
            AccessControl.SidMappings = AccessControl.SidMappings.Concat(new[] { mapping }).ToArray();
            Save();
        }

        public void SetSidMapping(string primarySid, string mappedSid, string description)
        {
            PDSSidMapping mapping = GetSidMapping(primarySid);
            if (mapping == null) throw new ArgumentException($"SID mapping not found: {primarySid}");
            // The mapped SID is parsed before the description is set, so a malformed value leaves
            // this mapping untouched.
            mapping.MappedSid = new SecurityIdentifier(mappedSid);
            mapping.Description = description;
            Save();
        }

        public void RemoveSidMapping(string primarySid)
        {
            PDSSidMapping mapping = GetSidMapping(primarySid);
            if (mapping == null) throw new ArgumentException($"SID mapping not found: {primarySid}");
            // The entry is removed by reference, so only the one entry GetSidMapping found is
            // taken out.
            AccessControl.SidMappings = AccessControl.SidMappings.Where(x => x != mapping).ToArray();
            Save();
        }

        public void AddMandatoryGroup(string sid)
        {
            SecurityIdentifier group = new SecurityIdentifier(sid);
            // The string is parsed first, so a malformed SID throws before the duplicate check
            // runs.
            if (AccessControl.MandatoryGroups.Any(x => group.Equals(x.Sid))) throw new ArgumentException($"Mandatory group already exists: {sid}");
            AccessControl.MandatoryGroups = AccessControl.MandatoryGroups.Concat(new[] { new PDSAccessControlMandatoryGroup() { Sid = group } }).ToArray();
            Save();
        }

        public void RemoveMandatoryGroup(string sid)
        {
            SecurityIdentifier group = new SecurityIdentifier(sid);
            if (!AccessControl.MandatoryGroups.Any(x => group.Equals(x.Sid))) throw new ArgumentException($"Mandatory group not found: {sid}");
            // Where drops every entry with that SID, not just the first.
            AccessControl.MandatoryGroups = AccessControl.MandatoryGroups.Where(x => !group.Equals(x.Sid)).ToArray();
            Save();
        }

        PDSManagedAccountsContainer GetContainer(string dn)
        {
            // Containers whose DistinguishedName is null never match, and a null dn throws a
            // NullReferenceException.
            return ManagedAccounts.Containers.FirstOrDefault(x => dn.Equals(x.DistinguishedName, StringComparison.CurrentCultureIgnoreCase));
        }

        public void AddManagedAccountsContainer(string dn, uint passwordAge, uint passwordLength, uint passwordHistoryLength, PasswordComplexity passwordComplexity, uint? keyId)
        {
            if (GetContainer(dn) != null) throw new ArgumentException($"Container already exists: {dn}");
            PDSManagedAccountsContainer container = new PDSManagedAccountsContainer() { DistinguishedName = dn };
            ManagedAccounts.Containers = ManagedAccounts.Containers.Concat(new[] { container }).ToArray();
            // The appended entry holds only its DN at this point. SetManagedAccountsContainer then
            // finds it, fills in the policy values and saves, so the file is written exactly once.
            SetManagedAccountsContainer(dn, passwordAge, passwordLength, passwordHistoryLength, passwordComplexity, keyId);
        }

        /// <summary>
        /// A history length above 0 turns password history on, and 0 turns it off.
        /// </summary>
        public void SetManagedAccountsContainer(string dn, uint passwordAge, uint passwordLength, uint passwordHistoryLength, PasswordComplexity passwordComplexity, uint? keyId)
        {
            PDSManagedAccountsContainer container = GetContainer(dn);
            if (container == null) throw new ArgumentException($"Container not found: {dn}");
            container.PasswordAge = passwordAge;
            container.PasswordLength = passwordLength;
            container.PasswordHistoryLength = passwordHistoryLength;
            container.PasswordHistory = passwordHistoryLength > 0;
            container.PasswordComplexity = passwordComplexity;
            // A null keyId is stored as 0. Unlike forests, containers have no Specified flag, so
            // the 0 is kept.
            container.KeyId = keyId ?? 0;
            Save();
        }

        public void RemoveManagedAccountsContainer(string dn)
        {
            PDSManagedAccountsContainer container = GetContainer(dn);
            if (container == null) throw new ArgumentException($"Container not found: {dn}");
            // The container is removed by reference, so only the entry GetContainer returned is
            // taken out.
            ManagedAccounts.Containers = ManagedAccounts.Containers.Where(x => x != container).ToArray();
            Save();
        }
    }

    [XmlTypeAttribute(AnonymousType = true)]
    [Serializable()]
    public class PDSDns
    {
        /// <summary>
        /// The inline initializer gives a Dns element without an Autodiscovery child a default
        /// object instead of null.
        /// </summary>
        public PDSDnsAutodiscovery Autodiscovery { get; set; } = new PDSDnsAutodiscovery();
    }

    [XmlTypeAttribute(AnonymousType = true)]
    [Serializable()]
    public class PDSDnsAutodiscoveryDomainToPublish
    {
        [XmlAttribute()]
        public string DnsName { get; set; }
    }

    /// <summary>
    /// A relative path is read from the service's current directory, which the service sets to
    /// its own folder.
    /// </summary>
    [XmlTypeAttribute(AnonymousType = true)]
    [Serializable()]
    public class PDSLicense
    {
        /// <summary>
        /// This default applies whenever the File attribute is missing from the License element.
        /// </summary>
        [XmlAttribute()]
        public string File { get; set; } = "License.xml";
    }

    /// <summary>
    /// The role whose members may administer the service.
    /// </summary>
    [XmlTypeAttribute(AnonymousType = true)]
    [Serializable()]
    public class PDSAdmin
    {
        [XmlAttribute()]
        public string Role { get; set; }
    }

    [XmlTypeAttribute(AnonymousType = true)]
    [Serializable()]
    public class PDSKey
    {
        [XmlAttribute()]
        public int KeySize { get; set; }
    }

    /// <summary>
    /// Every reader of the settings goes through here to the one PDS object; ConfigPDS.Save()
    /// writes it.
    /// </summary>
    public class PDSConfigurationManager
    {
        public static PDSConfigurationManager Instance { get; } = new PDSConfigurationManager();
        /// <summary>
        /// This returns PDS.Instance on every call, so all readers share and edit one object. A PDS
        /// made separately through Load is never seen here.
        /// </summary>
        public PDS ConfigPDS { get { return PDS.Instance; } }
    }
}
