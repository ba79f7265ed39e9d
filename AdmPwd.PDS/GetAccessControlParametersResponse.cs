/*
 * Data contract returning the three access-control switches and the mandatory groups as strings.
 * It does not derive from ServiceResponse.
 */
using System.Runtime.Serialization;
using AdmPwd.PDS.Config;

namespace AdmPwd.PDS
{
    [DataContract]
    public class GetAccessControlParametersResponse
    {
        [DataMember]
        public bool HonorFullControlPermission { get; set; }
        [DataMember]
        public bool HonorAllExtendedRightsPermission { get; set; }
        [DataMember]
        public bool HonorLocalGroupsFromRemoteComputerDomain { get; set; }
        [DataMember]
        public string[] MandatoryGroups { get; set; }
    }
}
