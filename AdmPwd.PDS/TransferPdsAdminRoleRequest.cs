/*
 * Data contract request naming the new role holder as a string.
 */
using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    [DataContract]
    public class TransferPdsAdminRoleRequest
    {
        [DataMember]
        public string NewRoleHolder { get; set; }
    }
}
