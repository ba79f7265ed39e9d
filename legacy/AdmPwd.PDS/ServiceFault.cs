/*
 * Error payload sent inside typed faults: an issue code, a message, details, and optional extra
 * lines such as ambiguous DNs.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    [DataContract]
    public class ServiceFault
    {
        [DataMember]
        public IssueType IssueCode;
        [DataMember]
        public string Issue;
        [DataMember]
        public string Details;
        [DataMember]
        public List<string> AdditionalInfo;

        public ServiceFault()
        {
        }
    }
}
