/*
 * Response derived from ServiceResponse listing SupportedForest entries. The list starts null, not
 * empty.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using AdmPwd.PDS;

namespace AdmPwd.PDS
{
    [DataContract]
    public class GetSupportedForestResponse : ServiceResponse
    {
        [DataMember]
        public List<SupportedForest> Forests;
    }
}
