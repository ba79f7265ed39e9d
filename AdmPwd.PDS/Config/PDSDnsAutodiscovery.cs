/*
 * XML-serializable DNS autodiscovery settings: a list of domains to publish plus registration
 * options, each option stored as an XML attribute.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace AdmPwd.PDS.Config
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [DesignerCategoryAttribute("code")]
    [Serializable()]
    public class PDSDnsAutodiscovery
    {
        [XmlArrayItemAttribute("Domain", IsNullable = false)]
        public PDSDnsAutodiscoveryDomainToPublish[] DomainsToPublish { get; set; }
        [XmlAttribute()]
        public bool UnregisterOnShutdown { get; set; }
        [XmlAttribute()]
        public int RegistrationInterval { get; set; }
        [XmlAttribute()]
        public byte Priority { get; set; }
        [XmlAttribute()]
        public byte Weight { get; set; }
        [XmlAttribute()]
        public ushort TTL { get; set; }

        /// <summary>
        /// Defaults are unregister on shutdown, interval 86400, priority and weight 100, and TTL
        /// 1200. The byte fields limit Priority and Weight to 0–255, and ushort limits TTL to
        /// 0–65535.
        /// </summary>
        public PDSDnsAutodiscovery()
        {
            UnregisterOnShutdown = true;
            RegistrationInterval = 86400;
            Priority = 100;
            Weight = 100;
            TTL = 1200;
            DomainsToPublish = new System.Collections.Generic.List<PDSDnsAutodiscoveryDomainToPublish>().ToArray();
        }
    }

}
