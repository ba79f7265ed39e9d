/*
 * Request whose three switches are nullable booleans, so each can be left null instead of true or
 * false. Mandatory groups arrive as a string array.
 */
using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    [DataContract]
    public class UpdateAccessControlParametersRequest
    {
        [DataMember]
        public bool? HonorFullControlPermission { get; set; }
        [DataMember]
        public bool? HonorAllExtendedRightsPermission { get; set; }
        [DataMember]
        public bool? HonorLocalGroupsFromRemoteComputerDomain { get; set; }
        [DataMember]
        public string[] MandatoryGroups { get; set; }
    }
}
