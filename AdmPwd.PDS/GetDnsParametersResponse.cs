/*
 * Response derived from ServiceResponse carrying the DNS registration options, with the same
 * member types as PDSDnsAutodiscovery. The TTL member is named Ttl here.
 */
using System.Runtime.Serialization;
using AdmPwd.PDS;

namespace AdmPwd.PDS
{
    [DataContract]
    public class GetDnsParametersResponse : ServiceResponse
    {
        [DataMember]
        public bool UnregisterOnShutdown { get; set; }
        [DataMember]
        public int RegistrationInterval { get; set; }
        [DataMember]
        public byte Priority { get; set; }
        [DataMember]
        public byte Weight { get; set; }
        [DataMember]
        public ushort Ttl { get; set; }
    }
}
