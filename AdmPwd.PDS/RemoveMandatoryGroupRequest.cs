/*
 * Data contract request carrying a single mandatory group SID string.
 */
using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    [DataContract]
    public class RemoveMandatoryGroupRequest
    {
        [DataMember]
        public string MandatoryGroupSid { get; set; }
    }
}
