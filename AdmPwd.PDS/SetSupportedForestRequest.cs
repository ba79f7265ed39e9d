using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    /// <summary>
    /// An existing forest to update; new credentials need UserName, Password and KeyId.
    /// </summary>
    [DataContract]
    public class SetSupportedForestRequest
    {
        [DataMember]
        public string DnsName { get; set; }
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public string Password { get; set; }
        [DataMember]
        public uint? KeyId { get; set; }
    }
}
