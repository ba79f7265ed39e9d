using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    /// <summary>
    /// A forest to add; UserName and Password are both needed for stored credentials, and a null
    /// KeyId means key 0.
    /// </summary>
    [DataContract]
    public class AddSupportedForestRequest
    {
        [DataMember]
        public string DnsName { get; set; }
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public string Password { get; set; }
        [DataMember]
        public uint? KeyId { get; set; }
        [DataMember]
        public bool OverrideForestName { get; set; }
    }
}
