/*
 * Response derived from ServiceResponse carrying one role name string.
 */
using System.Runtime.Serialization;
using AdmPwd.PDS;

namespace AdmPwd.PDS
{
    [DataContract]
    public class GetPdsRoleNameResponse : ServiceResponse
    {
        [DataMember]
        public string PdsAdminRoleName;
    }
}
