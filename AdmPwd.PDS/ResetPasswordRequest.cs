/*
 * Request naming an identity and its IdentityType, a WhenEffective time, and a forest DNS name
 * that defaults to empty when constructed locally.
 */
using System;
using System.Runtime.Serialization;
using AdmPwd.PDS.Config;

namespace AdmPwd.PDS
{
    [DataContract]
    public class ResetPasswordRequest
    {
        [DataMember]
        public string Identity;
        [DataMember]
        public IdentityType Type;
        [DataMember]
        public DateTime WhenEffective;
        [DataMember]
        public string ForestDnsName = String.Empty;
    }
}
