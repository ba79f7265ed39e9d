/*
 * Request carrying primary SID, mapped SID and description strings, the same members as
 * AddSidMappingRequest.
 */
using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    public class SetSidMappingRequest
    {
        [DataMember]
        public string PrimarySid { get; set; }
        [DataMember]
        public string MappedSid { get; set; }
        [DataMember]
        public string Description { get; set; }
    }
}
