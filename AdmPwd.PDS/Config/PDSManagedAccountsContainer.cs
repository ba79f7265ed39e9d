/*
 * Holds one managed-accounts container entry, which XmlSerializer reads from and writes to
 * configuration with each property stored as an XML attribute. The constructor supplies defaults
 * for any attributes the XML leaves out.
 */
using System;

namespace AdmPwd.PDS.Config
{

    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PDSManagedAccountsContainer
    {
        public PDSManagedAccountsContainer()
        {
            // Other defaults are a length of 12 with LargeSmallNumSpec complexity and history off
            // with length 0. DistinguishedName stays null and KeyId stays 0 until set.
            this.PasswordAge = 43200;
            this.PasswordComplexity = PasswordComplexity.LargeSmallNumSpec;
            this.PasswordHistory = false;
            this.PasswordHistoryLength = 0;
            this.PasswordLength = 12;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DistinguishedName { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint PasswordAge { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint KeyId { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public PasswordComplexity PasswordComplexity { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint PasswordLength { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool PasswordHistory { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint PasswordHistoryLength { get; set; }
    }
}
