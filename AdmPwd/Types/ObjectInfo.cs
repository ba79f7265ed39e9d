/*
 * Carries an object's name, distinguished name and permission delegation state.
 */
namespace AdmPwd.Types
{
    public class ObjectInfo
    {
        public string Name;
        public string DistinguishedName;
        public PermissionDelegationState Status;
    }
}
