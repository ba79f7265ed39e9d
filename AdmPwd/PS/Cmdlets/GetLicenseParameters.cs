/*
 * Get cmdlets that mirror the Set cmdlets: each resolves an endpoint from a piped PdsEndpoint or
 * from a host name, then writes the single object PdsWrapper returns for license, DNS, access
 * control or managed-accounts settings. The name lookup matches Host ignoring case and keeps the
 * first hit. When nothing matches, Pds stays null and the cmdlet throws ArgumentException instead
 * of calling PdsWrapper. Because both parameters bind from the pipeline, ProcessRecord runs once
 * per piped endpoint or name, and a failed lookup ends that record with the exception.
 */
using System;
using System.Linq;

using System.Management.Automation;

using AdmPwd.PDSUtils;
using AdmPwd.Types;

namespace AdmPwd.PS.Cmdlets
{
    /// <summary>
    /// Writes the license settings of one endpoint, as returned by PdsWrapper.GetLicenseParameters.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "AdmPwdPdsLicenseParameters")]
    public class GetLicenseParameters:PSCmdlet
    {
        [Parameter(Mandatory=true,
            ValueFromPipeline = true,
            ParameterSetName = "Pds")]
        public PdsEndpoint Pds;

        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "PdsName")]
        public string PdsName;

        protected override void ProcessRecord()
        {
            if (ParameterSetName.Equals("PdsName"))
            {
                // Culture-aware, case-insensitive match on Host; null when no endpoint matches.
                Pds = PdsWrapper.GetPDS().Where(x => x.Host.Equals(PdsName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
            }

            if (Pds != null)
            {
                // Written as one object with no enumeration, even if the result is a collection.
                WriteObject(PdsWrapper.GetLicenseParameters(Pds));                
            }
            else
            {
                // Reached only for PdsName input, since mandatory binding rejects a null Pds
                // object.
                throw new ArgumentException("PdsInstanceNotFound", "PdsName");
            }
        }
    }

    /// <summary>
    /// Writes the DNS registration settings of one endpoint, the same group that
    /// Set-AdmPwdPdsDnsParameters changes.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "AdmPwdPdsDnsParameters")]
    public class GetDnsParameters : PSCmdlet
    {
        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "Pds")]
        public PdsEndpoint Pds;

        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "PdsName")]
        public string PdsName;

        protected override void ProcessRecord()
        {
            if (ParameterSetName.Equals("PdsName"))
            {
                Pds = PdsWrapper.GetPDS().Where(x => x.Host.Equals(PdsName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
            }

            if (Pds != null)
            {
                WriteObject(PdsWrapper.GetDnsParameters(Pds));
            }
            else
            {
                throw new ArgumentException("PdsInstanceNotFound", "PdsName");
            }
        }
    }

    /// <summary>
    /// Writes the access control settings of one endpoint, as returned by
    /// PdsWrapper.GetAccessControlParameters.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "AdmPwdPdsAccessControlParameters")]
    public class GetAccessControlParameters : PSCmdlet
    {
        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "Pds")]
        public PdsEndpoint Pds;

        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "PdsName")]
        public string PdsName;

        protected override void ProcessRecord()
        {
            if (ParameterSetName.Equals("PdsName"))
            {
                Pds = PdsWrapper.GetPDS().Where(x => x.Host.Equals(PdsName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
            }

            if (Pds != null)
            {
                WriteObject(PdsWrapper.GetAccessControlParameters(Pds));
            }
            else
            {
                throw new ArgumentException("PdsInstanceNotFound", "PdsName");
            }
        }
    }

    /// <summary>
    /// Writes the managed-accounts settings of one endpoint, as returned by
    /// PdsWrapper.GetManagedAccountsParameters.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "AdmPwdPdsManagedAccountsParameters")]
    public class GetManagedAccountsParameters : PSCmdlet
    {
        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "Pds")]
        public PdsEndpoint Pds;

        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "PdsName")]
        public string PdsName;

        protected override void ProcessRecord()
        {
            if (ParameterSetName.Equals("PdsName"))
            {
                Pds = PdsWrapper.GetPDS().Where(x => x.Host.Equals(PdsName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
            }

            if (Pds != null)
            {
                WriteObject(PdsWrapper.GetManagedAccountsParameters(Pds));
            }
            else
            {
                throw new ArgumentException("PdsInstanceNotFound", "PdsName");
            }
        }
    }
}
