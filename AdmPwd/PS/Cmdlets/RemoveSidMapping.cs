/*
 * Cmdlet that removes the SID mapping for PrimarySid from a PDS endpoint, given as an object or by
 * host name. Each parameter set makes one PdsWrapper.RemoveSidMapping call per pipeline input, and
 * the name set first resolves the host ignoring case.
 */
using System.Management.Automation;
using System.Linq;
using AdmPwd.PDSUtils;
using AdmPwd.Types;
using System.Security.Principal;
using System;

namespace AdmPwd.PS.Cmdlets
{
    [Cmdlet(VerbsCommon.Remove, "AdmPwdPdsSidMapping")]
    public class RemoveSidMapping : PSCmdlet
    {
        [Parameter(Mandatory = true, ValueFromPipeline = true, ParameterSetName = "Pds")]
        public PdsEndpoint Pds;

        [Parameter(Mandatory = true, ValueFromPipeline = true, ParameterSetName = "PdsName")]
        public string PdsName;

        [Parameter(Mandatory = true, ValueFromPipeline = false)]
        public SecurityIdentifier PrimarySid;

        protected override void ProcessRecord()
        {
            // The two parameter sets exclude each other, so only one of these branches runs for
            // each record.
            if (ParameterSetName.Equals("Pds"))
            {
                PdsWrapper.RemoveSidMapping(Pds, PrimarySid);
            }

            if (ParameterSetName.Equals("PdsName"))
            {
                // If the lookup finds no match, PdsInstanceNotFound is raised, as the other cmdlets do.
                Pds = PdsWrapper.GetPDS().Where(x => x.Host.Equals(PdsName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
                if (Pds == null)
                    throw new ArgumentException("PdsInstanceNotFound", "PdsName");
                PdsWrapper.RemoveSidMapping(Pds, PrimarySid);
            }
        }
    }
}
