/*
 * Carries one public key through the service contract: its numeric ID, type, size and key text.
 */
using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    [DataContract]
    public class KeyInfo
    {
        [DataMember]
        public uint ID;
        [DataMember]
        public string Type;
        [DataMember]
        public int Size;
        [DataMember]
        public string Key;

        public KeyInfo()
        {
        }
    }
}
