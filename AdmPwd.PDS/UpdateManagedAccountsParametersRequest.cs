/*
 * Request with one nullable unsigned management interval, null when not supplied.
 */
using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    [DataContract]
    public class UpdateManagedAccountsParametersRequest
    {
        [DataMember]
        public uint? ManagementInterval { get; set; }
    }
}
