/*
 * Data contract carrying a primary SID string, the SID mapped to it, and a description, all as
 * plain strings.
 */
using System.Runtime.Serialization;
using AdmPwd.PDS.Config;

namespace AdmPwd.PDS
{
    [DataContract]
    public class AddSidMappingRequest
    {
        [DataMember]
        public string PrimarySid { get; set; }
        [DataMember]
        public string MappedSid { get; set; }
        [DataMember]
        public string Description { get; set; }
    }
}
