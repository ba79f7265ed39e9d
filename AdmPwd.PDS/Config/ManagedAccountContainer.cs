/*
 * Defines one configuration element that names a directory container by its distinguished name and
 * holds the password settings for it. Each property reads and writes the base element's indexer
 * under the attribute name given in its ConfigurationProperty attribute, so that string, not the
 * property name, is what a config file must use. Only distinguishedName has to be present. Every
 * other setting falls back to its declared default when the attribute is absent.
 */
using System.Configuration;
using AdmPwd.Utils;

namespace AdmPwd.PDS.Config
{
    public class ManagedAccountContainer : ConfigurationElement
    {
        /// <summary>
        /// Marked as the element's key as well as required, so it is the value that identifies this
        /// entry among its siblings.
        /// </summary>
        [ConfigurationProperty("distinguishedName", IsRequired = true, IsKey = true)]
        public string DN
        {
            get { return (string)base["distinguishedName"]; }
            set { base["distinguishedName"] = value; }
        }

        /// <summary>
        /// The default is a plain int, which matches the getter's cast to int.
        /// </summary>
        [ConfigurationProperty("passwordAge", IsRequired = false, DefaultValue = 43200)]
        public int PasswordAge
        {
            get { return (int)base["passwordAge"]; }
            set { base["passwordAge"] = value; }
        }

        /// <summary>
        /// The u suffix keeps the default a uint so it matches the (uint) cast in the getter.
        /// </summary>
        [ConfigurationProperty("keyId", IsRequired = false, DefaultValue = 0u)]
        public uint KeyId
        {
            get { return (uint)base["keyId"]; }
            set { base["keyId"] = value; }
        }

        [ConfigurationProperty("passwordComplexity", IsRequired = false, DefaultValue = PasswordComplexity.LargeSmallNumSpec)]
        public PasswordComplexity PasswordComplexity
        {
            get { return (PasswordComplexity)base["passwordComplexity"]; }
            set { base["passwordComplexity"] = value; }
        }

        [ConfigurationProperty("passwordLength", IsRequired = false, DefaultValue = 14u)]
        public uint PasswordLength
        {
            get { return (uint)base["passwordLength"]; }
            set { base["passwordLength"] = value; }
        }

        [ConfigurationProperty("passwordHistory", IsRequired = false, DefaultValue = false)]
        public bool PasswordHistory
        {
            get { return (bool)base["passwordHistory"]; }
            set { base["passwordHistory"] = value; }
        }

        /// <summary>
        /// This count is stored separately from the PasswordHistory flag, and nothing here links
        /// the two.
        /// </summary>
        [ConfigurationProperty("passwordHistoryLength", IsRequired = false, DefaultValue = 3u)]
        public uint PasswordHistoryLength
        {
            get { return (uint)base["passwordHistoryLength"]; }
            set { base["passwordHistoryLength"] = value; }
        }
    }
}
