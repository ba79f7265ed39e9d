/*
 * Response derived from ServiceResponse that returns one DN string.
 */
using System.Runtime.Serialization;
using AdmPwd.PDS;

namespace AdmPwd.PDS
{
    [DataContract]
    public class ResetPasswordResponse : ServiceResponse
    {
        [DataMember]
        public string DN;
    }
}
