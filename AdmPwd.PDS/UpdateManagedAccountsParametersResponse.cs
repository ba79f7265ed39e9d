/*
 * Empty data contract response that, unlike most responses here, has no ServiceResponse base.
 */
using System.Runtime.Serialization;
using AdmPwd.PDS;

namespace AdmPwd.PDS
{
    [DataContract]
    public class UpdateManagedAccountsParametersResponse
    {
    }
}
