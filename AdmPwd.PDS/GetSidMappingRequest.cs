/*
 * Data contract request type with no members to fill in.
 */
using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    [DataContract]
    public class GetSidMappingRequest
    {
    }
}
