/*
 * Data contract request carrying a single license file path string.
 */
using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    [DataContract]
    public class UpdateLicenseFileRequest
    {
        [DataMember]
        public string Path { get; set; }
    }
}
