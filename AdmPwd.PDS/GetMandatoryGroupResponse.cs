/*
 * Response derived from ServiceResponse with a readonly list of group strings created empty, so
 * entries are added to the list rather than replacing it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using AdmPwd.PDS;

namespace AdmPwd.PDS
{
    [DataContract]
    public class GetMandatoryGroupResponse : ServiceResponse
    {
        [DataMember]
        public readonly List<string> MandatoryGroups = new List<string>();
    }
}
