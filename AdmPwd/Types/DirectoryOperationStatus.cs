/*
 * Records the outcome of one directory operation: what was done, to which distinguished name, and
 * the LDAP ResultCode it returned.
 */
using System.DirectoryServices.Protocols;

namespace AdmPwd.Types
{
    public class DirectoryOperationStatus
    {
        public DirectoryOperationType Operation;
        public string DistinguishedName;
        public ResultCode Status;

        public DirectoryOperationStatus(DirectoryOperationType op, string dn, ResultCode state)
        {
            this.Operation = op;
            this.DistinguishedName = dn;
            this.Status = state;
        }
    }
}
