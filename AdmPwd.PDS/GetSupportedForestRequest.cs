/*
 * Data contract request type with no members of its own.
 */
using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    [DataContract]
    public class GetSupportedForestRequest
    {
    }
}
