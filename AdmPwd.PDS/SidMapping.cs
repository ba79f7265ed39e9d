/*
 * Data contract record of one SID mapping: primary SID, mapped SID and description, all strings.
 */
using System.Runtime.Serialization;
using AdmPwd.PDS.Config;

namespace AdmPwd.PDS
{
    [DataContract]
    public class SidMapping
    {
        [DataMember]
        public string PrimarySid;
        [DataMember]
        public string MappedSid;
        [DataMember]
        public string Description;
    }
}
