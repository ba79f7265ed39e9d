/*
 * Response derived from ServiceResponse whose Domain member carries a list of domain strings.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using AdmPwd.PDS;

namespace AdmPwd.PDS
{
    [DataContract]
    public class GetAutodiscoverDomainResponse : ServiceResponse
    {
        [DataMember]
        public List<string> Domain { get; set; }
    }
}
