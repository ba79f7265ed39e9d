/*
 * XML-serializable pair naming an assembly and a type within it, each held as an attribute and
 * defaulting to the file-system key store type.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace AdmPwd.PDS.Config
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [DesignerCategoryAttribute("code")]
    [Serializable()]
    public class PDSKeyStoreType
    {
        [XmlAttribute()]
        public string Assembly { get; set; }
        [XmlAttribute()]
        public string TypeName { get; set; }

        public PDSKeyStoreType()
        {
            Assembly = "AdmPwd.PDS";
            TypeName = "AdmPwd.PDS.KeyStore.FileSystemKeyStore";
        }
    }
}
