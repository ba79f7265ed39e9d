/*
 * Request whose DNS options are all nullable versions of the PDSDnsAutodiscovery types, so any
 * subset can be sent and the rest left null.
 */
using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    [DataContract]
    public class UpdateDnsParametersRequest
    {
        [DataMember]
        public bool? UnregisterOnShutdown { get; set; }
        [DataMember]
        public int? RegistrationInterval { get; set; }
        [DataMember]
        public byte? Priority { get; set; }
        [DataMember]
        public byte? Weight { get; set; }
        [DataMember]
        public ushort? Ttl { get; set; }
    }
}
