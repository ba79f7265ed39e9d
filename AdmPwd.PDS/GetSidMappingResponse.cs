/*
 * Response derived from ServiceResponse with a readonly, initially empty list of SidMapping
 * entries to fill.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using AdmPwd.PDS;

namespace AdmPwd.PDS
{
    [DataContract]
    public class GetSidMappingResponse : ServiceResponse
    {
        [DataMember]
        public readonly List<SidMapping> Mappings = new List<SidMapping>();
    }
}
