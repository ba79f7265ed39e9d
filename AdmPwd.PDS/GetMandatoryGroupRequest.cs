/*
 * Data contract request type declaring no members whatsoever.
 */
using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    [DataContract]
    public class GetMandatoryGroupRequest
    {
    }
}
