/*
 * Response derived from ServiceResponse with an object's DN, name, password, expiration time and
 * key id, plus a PasswordHistory list of PwdInfo entries that starts empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using AdmPwd.PDS;

namespace AdmPwd.PDS
{
    [DataContract]
    public class GetPasswordResponse : ServiceResponse
    {
        [DataMember]
        public string DN;
        [DataMember]
        public string Name;
        [DataMember]
        public string Password;
        [DataMember]
        public DateTime ExpirationTime;
        [DataMember]
        public uint KeyId;
        [DataMember]
        public List<PwdInfo> PasswordHistory = new List<PwdInfo>();
    }
}
