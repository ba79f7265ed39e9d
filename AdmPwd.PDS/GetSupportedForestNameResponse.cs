/*
 * Response derived from ServiceResponse with a list of forest name strings, empty on construction.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using AdmPwd.PDS;

namespace AdmPwd.PDS
{
    [DataContract]
    public class GetSupportedForestNameResponse : ServiceResponse
    {
        [DataMember]
        public List<string> ForestNames = new List<string>();
    }
}
