/*
 * Data contract record of one forest: its name, user and password, plus a nullable KeyId, so a
 * missing key id is distinguishable from zero.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using AdmPwd.PDS.Config;
using AdmPwd.PDS.KeyStore;

namespace AdmPwd.PDS
{
    [DataContract]
    public class SupportedForest
    {
        [DataMember]
        public string ForestName;
        [DataMember]
        public string User;
        [DataMember]
        public string Password;
        [DataMember]
        public uint? KeyId;
    }
}
