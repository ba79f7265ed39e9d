/*
 * Data contract describing one container by DN, with its password age, complexity, history length
 * and length. KeyId is nullable, so an unset key differs from zero.
 */
using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    [DataContract]
    public class ManagedAccountsContainer
    {
        [DataMember]
        public string DN { get; set; }
        [DataMember]
        public uint PasswordAge { get; set; }
        [DataMember]
        public Complexity PasswordComplexity { get; set; }
        [DataMember]
        public uint PasswordHistoryLength { get; set; }
        [DataMember]
        public uint PasswordLength { get; set; }
        [DataMember]
        public uint? KeyId { get; set; }
    }
}
