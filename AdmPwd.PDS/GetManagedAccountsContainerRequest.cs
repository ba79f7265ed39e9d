/*
 * Data contract request type that declares no members at all.
 */
using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    [DataContract]
    public class GetManagedAccountsContainerRequest
    {
    }
}
