/*
 * Data contract request identifying a container only by its DN string.
 */
using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    [DataContract]
    public class RemoveManagedAccountsContainerRequest
    {
        [DataMember]
        public string DN { get; set; }
    }
}
