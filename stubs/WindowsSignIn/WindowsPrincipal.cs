// Stand-in for System.Security.Principal.WindowsPrincipal.IsInRole, which needs a Windows token:
// the role name (DOMAIN\name or name) is resolved to its SID in the directory and looked for
// among the identity's own and group SIDs. A name the directory does not hold is no role held.
namespace AdmPwd.PDS
{
    public class WindowsPrincipal
    {
        private readonly WindowsIdentity identity;

        public WindowsPrincipal(WindowsIdentity identity)
        {
            this.identity = identity;
        }

        public bool IsInRole(string role)
        {
            var sid = WindowsIdentity.LookupSid(role);
            return sid != null && (sid == identity.User || identity.Groups.Contains(sid));
        }
    }
}
