/*
 * XML-serializable entry for one forest, holding its DNS name, a user and a password stored
 * encrypted under KeyId. Credential decrypts that password through the key store provider on every
 * read.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Net;
using AdmPwd.PDS.KeyStore;

namespace AdmPwd.PDS.Config
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [DesignerCategoryAttribute("code")]
    [Serializable()]
    public class PDSForest
    {
        [XmlAttribute()]
        public string DnsName { get; set; }
        [XmlAttribute()]
        public string User { get; set; }
        [XmlAttribute()]
        public string Password { get; set; }
        [XmlAttribute()]
        public uint KeyId { get; set; }
        [XmlIgnore()]
        public bool KeyIdSpecified { get; set; }
        [XmlAttribute()]
        public bool OverrideForestName { get; set; }

        [XmlIgnore]
        public NetworkCredential Credential
        {
            get
            {
                if (String.IsNullOrEmpty(DnsName)) return null;
                // An empty DnsName or a KeyId of 0 yields null. For a user such as CORP\svc, the
                // name splits at the backslash into user svc and domain CORP.
                if (KeyId > 0)
                {
                    string pw = KeyStoreProvider.Instance.Decrypt(KeyId, Password);

                    if (User.Contains('\\'))
                    {
                        var userArray = User.Split('\\');
                        return new NetworkCredential(userArray[1], pw, userArray[0]);
                    }
                    return new NetworkCredential(User, pw);
                }
                return null;
            }
        }
    }
}
