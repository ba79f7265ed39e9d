/*
 * Cmdlet that writes a SID mapping, from PrimarySid to MappedSid with an optional description, to
 * a PDS endpoint through PdsWrapper.UpdateSidMapping. The endpoint is passed directly or looked up
 * by host name, ignoring case. An unknown host raises PdsInstanceNotFound before any update.
 */
using System.Management.Automation;
using System.Linq;
using AdmPwd.PDSUtils;
using AdmPwd.Types;
using System.Security.Principal;
using System;

namespace AdmPwd.PS.Cmdlets
{
    [Cmdlet(VerbsCommon.Set, "AdmPwdPdsSidMapping")]
    public class SetSidMapping : PSCmdlet
    {
        [Parameter(Mandatory = true, ValueFromPipeline = true, ParameterSetName = "Pds")]
        public PdsEndpoint Pds;

        [Parameter(Mandatory = true, ValueFromPipeline = true, ParameterSetName = "PdsName")]
        public string PdsName;

        [Parameter(Mandatory = true, ValueFromPipeline = false)]
        public SecurityIdentifier PrimarySid;

        [Parameter(Mandatory = true, ValueFromPipeline = false)]
        public SecurityIdentifier MappedSid;

        /// <summary>
        /// Optional; when omitted it stays null and goes into the SidMapping as null.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipeline = false)]
        public string Description;

        protected override void ProcessRecord()
        {
            if (ParameterSetName.Equals("PdsName"))
            {
                Pds = PdsWrapper.GetPDS().Where(x => x.Host.Equals(PdsName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
                if (Pds == null)
                    throw new System.ArgumentException("PdsInstanceNotFound", "PdsName");
            }
            PdsWrapper.UpdateSidMapping(Pds, new SidMapping(PrimarySid, MappedSid, Description));
        }
    }
}
