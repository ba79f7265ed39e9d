/*
 * Response derived from ServiceResponse with a nullable KeyId, so an absent key id differs from
 * zero.
 */
using System.Runtime.Serialization;
using AdmPwd.PDS;

namespace AdmPwd.PDS
{
    [DataContract]
    public class AddSupportedForestResponse : ServiceResponse
    {
        [DataMember]
        public uint? KeyId;
    }
}
