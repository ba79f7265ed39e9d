/*
 * Response that derives from ServiceResponse and adds no members of its own.
 */
using System.Runtime.Serialization;
using AdmPwd.PDS;

namespace AdmPwd.PDS
{
    [DataContract]
    public class UpdateDnsParametersResponse : ServiceResponse
    {
    }
}
