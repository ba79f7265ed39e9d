/*
 * Data contract returning a single unsigned management interval. It has no ServiceResponse base.
 */
using System.Runtime.Serialization;
using AdmPwd.PDS;
using AdmPwd.PDS.Config;

namespace AdmPwd.PDS
{
    [DataContract]
    public class GetManagedAccountsParametersResponse
    {
        [DataMember]
        public uint ManagementInterval { get; set; }
    }
}
