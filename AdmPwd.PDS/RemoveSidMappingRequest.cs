/*
 * Data contract request keyed only by the primary SID string.
 */
using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    [DataContract]
    public class RemoveSidMappingRequest
    {
        [DataMember]
        public string PrimarySid { get; set; }
    }
}
