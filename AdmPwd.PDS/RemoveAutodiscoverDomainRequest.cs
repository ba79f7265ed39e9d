/*
 * Data contract request carrying the Domain string for a removal call.
 */
using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    [DataContract]
    public class RemoveAutodiscoverDomainRequest
    {
        [DataMember]
        public string Domain { get; set; }
    }
}
