/*
 * Data contract carrying one Domain string for an add-autodiscover-domain call.
 */
using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    [DataContract]
    public class AddAutodiscoverDomainRequest
    {
        [DataMember]
        public string Domain { get; set; }
    }
}
