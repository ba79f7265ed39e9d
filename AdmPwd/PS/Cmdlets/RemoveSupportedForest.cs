/*
 * Cmdlet that removes a forest from a PDS endpoint's supported list, resolving the endpoint by
 * host name when given PdsName.
 */
using System.Management.Automation;
using System.Linq;
using AdmPwd.PDSUtils;
using AdmPwd.Types;
using System;

namespace AdmPwd.PS.Cmdlets
{
    [Cmdlet(VerbsCommon.Remove, "AdmPwdPdsSupportedForest")]
    public class RemoveSupportedForest : PSCmdlet
    {
        [Parameter(Mandatory = true, ValueFromPipeline = true, ParameterSetName = "Pds")]
        public PdsEndpoint Pds;

        [Parameter(Mandatory = true, ValueFromPipeline = true, ParameterSetName = "PdsName")]
        public string PdsName;

        [Parameter(Mandatory = true, ValueFromPipeline = false)]
        public string ForestName;

        protected override void ProcessRecord()
        {
            if (ParameterSetName.Equals("PdsName"))
            {
                Pds = PdsWrapper.GetPDS().Where(x => x.Host.Equals(PdsName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
                // An unknown host stops the cmdlet with PdsInstanceNotFound before anything is
                // removed.
                if (Pds == null)
                    throw new System.ArgumentException("PdsInstanceNotFound", "PdsName");
            }
            // Only the name carries data here; the remaining constructor arguments are null, null
            // and false.
            SupportedForest f = new SupportedForest(ForestName, null, null, false);
            PdsWrapper.RemoveSupportedForest(Pds, f);
        }
    }
}
