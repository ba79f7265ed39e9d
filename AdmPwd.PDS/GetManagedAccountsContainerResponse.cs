/*
 * Response derived from ServiceResponse whose Container list starts empty on construction, ready
 * to receive entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    [DataContract]
    public class GetManagedAccountsContainerResponse : ServiceResponse
    {
        [DataMember]
        public List<ManagedAccountsContainer> Container = new List<ManagedAccountsContainer>();
    }
}
