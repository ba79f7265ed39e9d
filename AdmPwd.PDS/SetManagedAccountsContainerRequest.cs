/*
 * Data contract request carrying one whole ManagedAccountsContainer record.
 */
using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    [DataContract]
    public class SetManagedAccountsContainerRequest
    {
        [DataMember]
        public ManagedAccountsContainer Container { get; set; }
    }
}
