/*
 * Cmdlet that writes the admin role name of a PDS endpoint, given either as a PdsEndpoint object
 * or by host name. In the PdsName set, ProcessRecord resolves the name to the first endpoint from
 * PdsWrapper.GetPDS whose Host matches ignoring case. It then asks PdsWrapper.GetPdsAdminRoleName,
 * and both steps run once per pipeline input.
 */
using AdmPwd.PDSUtils;
using AdmPwd.Types;
using System;
using System.Linq;
using System.Management.Automation;
using System.Security.Principal;

namespace AdmPwd.PS.Cmdlets
{
    [Cmdlet(VerbsCommon.Get, "AdmPwdPdsAdminRole")]
    public class GetPdsAdminRole : PSCmdlet
    {
        [Parameter(Mandatory = true, ValueFromPipeline = true, ParameterSetName = "Pds")]
        public PdsEndpoint Pds;

        [Parameter(Mandatory = true, ValueFromPipeline = true, ParameterSetName = "PdsName")]
        public string PdsName;

        /// <summary>
        /// Only defers to the base class; nothing is prepared before the records arrive.
        /// </summary>
        protected override void BeginProcessing()
        {
            base.BeginProcessing();
        }

        protected override void ProcessRecord()
        {
            if (ParameterSetName.Equals("PdsName"))
            {
                // An unmatched name raises PdsInstanceNotFound before the role lookup.
                Pds = PdsWrapper.GetPDS().Where(x => x.Host.Equals(PdsName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
                if (Pds == null)
                    throw new ArgumentException("PdsInstanceNotFound", "PdsName");
            }

            WriteObject(PdsWrapper.GetPdsAdminRoleName(Pds));
        }

        protected override void EndProcessing()
        {
            base.EndProcessing();
        }
    }
}
