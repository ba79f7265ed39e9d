/*
 * Data contract request carrying one full ManagedAccountsContainer record to add.
 */
using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    [DataContract]
    public class AddManagedAccountsContainerRequest
    {
        [DataMember]
        public ManagedAccountsContainer Container { get; set; }
    }
}
