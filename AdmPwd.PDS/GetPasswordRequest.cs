/*
 * Request naming an identity and its IdentityType, with IncludePasswordHistory and IsDeleted flags
 * and a forest DNS name.
 */
using System;
using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    [DataContract]
    public class GetPasswordRequest
    {
        [DataMember]
        public string Identity;
        [DataMember]
        public IdentityType Type;
        [DataMember]
        public bool IncludePasswordHistory;
        [DataMember]
        public bool IsDeleted;
        /// <summary>
        /// Starts empty only for locally built instances. DataContractSerializer does not run field
        /// initializers when it deserializes.
        /// </summary>
        [DataMember]
        public string ForestDnsName = String.Empty;
    }
}
