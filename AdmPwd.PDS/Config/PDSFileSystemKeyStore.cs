/*
 * XML-serializable settings for a file-system key store: where keys live, how that path is
 * interpreted, which crypto type and padding preference new keys use, and which key sizes are
 * allowed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace AdmPwd.PDS.Config
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [DesignerCategoryAttribute("code")]
    [Serializable()]
    public class PDSFileSystemKeyStore
    {
        /// <summary>
        /// Each size is written as an add element inside the SupportedKeySizes element.
        /// </summary>
        [XmlArrayItemAttribute("add", IsNullable = false)]
        public PDSKey[] SupportedKeySizes { get; set; }
        [XmlAttribute()]
        public string Path { get; set; }
        [XmlAttribute()]
        public PathType PathType { get; set; }
        [XmlAttribute()]
        public CryptoType CryptoForNewKeys { get; set; }
        [XmlAttribute()]
        public bool FavorOAEP { get; set; }

        /// <summary>
        /// Defaults to a relative CryptoKeyStorage path, CNG for new keys, OAEP favored, and sizes
        /// 2048, 3072 and 4096.
        /// </summary>
        public PDSFileSystemKeyStore()
        {
            FavorOAEP = true;
            Path = "CryptoKeyStorage";
            PathType = Config.PathType.Relative;
            CryptoForNewKeys = CryptoType.CNG;
            List<PDSKey> keys = new List<PDSKey>();
            keys.Add(new PDSKey() { KeySize = 2048 });
            keys.Add(new PDSKey() { KeySize = 3072 });
            keys.Add(new PDSKey() { KeySize = 4096 });
            SupportedKeySizes = keys.ToArray();
        }
    }
}
