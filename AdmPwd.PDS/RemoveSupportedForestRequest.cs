/*
 * Data contract request identifying a forest by its DNS name string.
 */
using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    [DataContract]
    public class RemoveSupportedForestRequest
    {
        [DataMember]
        public string DnsName { get; set; }
    }
}
