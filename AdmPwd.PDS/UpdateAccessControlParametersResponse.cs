/*
 * Empty response type; all of its content comes from the ServiceResponse base.
 */
using System.Runtime.Serialization;
using AdmPwd.PDS;

namespace AdmPwd.PDS
{
    [DataContract]
    public class UpdateAccessControlParametersResponse : ServiceResponse
    {
    }
}
