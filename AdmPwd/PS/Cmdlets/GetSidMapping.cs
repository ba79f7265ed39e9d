/*
 * Cmdlet that writes each SID mapping held by a PDS endpoint. It takes the endpoint directly or
 * resolves it by host name, ignoring case, from PdsWrapper.GetPDS.
 */
using System.Management.Automation;
using System.Linq;
using System;
using AdmPwd.PDSUtils;
using AdmPwd.Types;

namespace AdmPwd.PS.Cmdlets
{
    [Cmdlet(VerbsCommon.Get, "AdmPwdPdsSidMapping")]
    public class GetSidMapping : PSCmdlet
    {
        [Parameter(Mandatory = true, ValueFromPipeline = true, ParameterSetName = "Pds")]
        public PdsEndpoint Pds;

        [Parameter(Mandatory = true, ValueFromPipeline = true, ParameterSetName = "PdsName")]
        public string PdsName;

        protected override void ProcessRecord()
        {
            if (ParameterSetName.Equals("PdsName"))
            {
                Pds = PdsWrapper.GetPDS().Where(x => x.Host.Equals(PdsName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
            }

            // One null check covers both a failed name lookup and a null endpoint, raising
            // PdsInstanceNotFound before any mapping is read.
            if (Pds != null)
            {
                foreach (var o in PdsWrapper.GetSidMapping(Pds))
                    WriteObject(o);
            }
            else
                throw new System.ArgumentException("PdsInstanceNotFound", "PdsName");
        }
    }
}
