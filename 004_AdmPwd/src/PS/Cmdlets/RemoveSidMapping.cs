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
            if (ParameterSetName.Equals("Pds"))
            {
                PdsWrapper.RemoveSidMapping(Pds, PrimarySid);
            }

            if (ParameterSetName.Equals("PdsName"))
            {
                // If the lookup finds no match, Pds is null and it is passed on without the
                // not-found check the other cmdlets make.
                Pds = PdsWrapper.GetPDS().Where(x => x.Host.Equals(PdsName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
                PdsWrapper.RemoveSidMapping(Pds, PrimarySid);
            }
        }
    }
}
