/*
 * PowerShell cmdlets that read and change the settings of a PDS endpoint, manage its
 * managed-accounts containers, SID mappings and supported forests, and fetch a managed domain
 * account password with an optional reset. Most cmdlets accept the endpoint in one of two ways: as
 * a PdsEndpoint object, or as a host name. For a host name, ProcessRecord looks it up in
 * PdsWrapper.GetPDS() with a case-insensitive Host match and overwrites the Pds field before
 * calling PdsWrapper. Both forms bind from the pipeline, so ProcessRecord runs once per piped
 * item, and the Pds field holds the endpoint of the record being processed. All real work is
 * delegated to PdsWrapper; the cmdlets only shape parameters and write results.
 */
using System;
using System.Linq;

using System.Management.Automation;
using System.Security.Principal;
using System.DirectoryServices;
using System.Security.Cryptography.X509Certificates;

using AdmPwd.PDSUtils;

namespace AdmPwd.PS.Cmdlets
{
    /// <summary>
    /// Removes the managed-accounts container named by DistinguishedName from the chosen endpoint
    /// by passing both to PdsWrapper.RemoveManagedAccountsContainer.
    /// </summary>
    [Cmdlet("Remove", "AdmPwdPdsManagedAccountsContainer")]
    public class RemoveManagedAccountContainer : PSCmdlet
    {
        /// <summary>
        /// Bound when a PdsEndpoint object is given or piped in, which selects the Pds parameter
        /// set.
        /// </summary>
        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "Pds")]
        public AdmPwd.Types.PdsEndpoint Pds;

        /// <summary>
        /// Bound when a string is given or piped in, which selects the PdsName parameter set and
        /// makes ProcessRecord resolve the name to an endpoint.
        /// </summary>
        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "PdsName")]
        public string PdsName;

        /// <summary>
        /// Has no ParameterSetName, so it is mandatory in both sets; it is never taken from the
        /// pipeline.
        /// </summary>
        [Parameter(Mandatory = true,
            ValueFromPipeline = false)]
        public string DistinguishedName;

        protected override void ProcessRecord()
        {
            if (ParameterSetName.Equals("PdsName"))
            {
                // Compares against Host ignoring case under the current culture; FirstOrDefault
                // keeps the first of several matches and yields null when none match. For example,
                // "pds01" matches an endpoint whose Host is "PDS01".
                Pds = PdsWrapper.GetPDS().Where(x => x.Host.Equals(PdsName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
            }

            PdsWrapper.RemoveManagedAccountsContainer(this.Pds, this.DistinguishedName);
        }
    }

    /// <summary>
    /// Writes each managed-accounts container configured on an endpoint to the pipeline.
    /// </summary>
    [Cmdlet("Get", "AdmPwdPdsManagedAccountsContainer")]
    public class GetManagedAccountContainer : PSCmdlet
    {
        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "Pds")]
        public AdmPwd.Types.PdsEndpoint Pds;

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

            // Mandatory parameters reject null during binding, so Pds is null here only when a
            // PdsName lookup found no host.
            if (Pds != null)
            {
                // Containers are written one at a time, so downstream commands receive individual
                // container objects rather than one collection.
                foreach(var container in AdmPwd.PDSUtils.PdsWrapper.GetManagedAccountsContainer(this.Pds))
                {
                    WriteObject(container);
                }
            }
            else
            {
                // The message is a fixed key, and the parameter name reported is PdsName.
                throw new ArgumentException("PdsInstanceNotFound", "PdsName");
            }
        }
    }

    /// <summary>
    /// Changes access control settings on an endpoint; each setting is nullable, so a caller can
    /// supply any subset.
    /// </summary>
    [Cmdlet("Set", "AdmPwdPdsAccessControlParameters")]
    public class SetAccessControlParameters : PSCmdlet
    {
        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "Pds")]
        public AdmPwd.Types.PdsEndpoint Pds;

        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "PdsName")]
        public string PdsName;

        /// <summary>
        /// Stays null when omitted, so it reaches UpdateAccessControlParameters as null rather than
        /// as false.
        /// </summary>
        [Parameter(Mandatory = false,
            ValueFromPipeline = false)]
        public Boolean? HonorAllExtendedRights = null;

        [Parameter(Mandatory = false,
            ValueFromPipeline = false)]
        public Boolean? HonorFullControl = null;

        [Parameter(Mandatory = false,
            ValueFromPipeline = false)]
        public Boolean? HonorLocalGroupsFromRemoteComputerDomain = null;

        /// <summary>
        /// PowerShell converts string input such as "S-1-5-32-544" to SecurityIdentifier during
        /// binding, through the type's string constructor.
        /// </summary>
        [Parameter(Mandatory = false,
            ValueFromPipeline = false)]
        public SecurityIdentifier[] MandatoryGroups = null;

        protected override void ProcessRecord()
        {
            if (ParameterSetName.Equals("PdsName"))
            {
                Pds = PdsWrapper.GetPDS().Where(x => x.Host.Equals(PdsName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
            }

            if (Pds != null)
            {
                // All four values are passed as given, nulls included; the cmdlet does not read
                // the current settings first.
                PdsWrapper.UpdateAccessControlParameters
                (
                    Pds,
                    HonorAllExtendedRights,
                    HonorFullControl,
                    HonorLocalGroupsFromRemoteComputerDomain,
                    MandatoryGroups
                );
            }
            else
            {
                throw new ArgumentException("PdsInstanceNotFound", "PdsName");
            }
        }
    }

    /// <summary>
    /// Sets the license file path of an endpoint; when LicenseFilePath is omitted, null is passed
    /// on.
    /// </summary>
    [Cmdlet("Set", "AdmPwdPdsLicenseParameters")]
    public class SetLicenseParameters : PSCmdlet
    {
        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "Pds")]
        public AdmPwd.Types.PdsEndpoint Pds;

        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "PdsName")]
        public string PdsName;

        [Parameter(Mandatory = false,
            ValueFromPipeline = false)]
        public string LicenseFilePath = null;

        protected override void ProcessRecord()
        {
            if (ParameterSetName.Equals("PdsName"))
            {
                Pds = PdsWrapper.GetPDS().Where(x => x.Host.Equals(PdsName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
            }

            if (Pds != null)
            {
                PdsWrapper.UpdateLicenseFilePath
                (
                    Pds,
                    LicenseFilePath
                );
            }
            else
            {
                throw new ArgumentException("PdsInstanceNotFound", "PdsName");
            }
        }
    }

    /// <summary>
    /// Changes the DNS registration settings of an endpoint; each optional value stays null when
    /// omitted.
    /// </summary>
    [Cmdlet("Set", "AdmPwdPdsDnsParameters")]
    public class SetDnsParameters : PSCmdlet
    {
        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "Pds")]
        public AdmPwd.Types.PdsEndpoint Pds;

        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "PdsName")]
        public string PdsName;

        /// <summary>
        /// Binding enforces the byte range 0–255, so an input of 300 fails conversion before
        /// ProcessRecord runs; Weight behaves the same way.
        /// </summary>
        [Parameter(Mandatory = false,
            ValueFromPipeline = false)]
        public byte? Priority = null;

        [Parameter(Mandatory = false,
            ValueFromPipeline = false)]
        public int? RegistrationInterval = null;

        /// <summary>
        /// The ushort type limits input to 0–65535 at binding.
        /// </summary>
        [Parameter(Mandatory = false,
            ValueFromPipeline = false)]
        public ushort? Ttl = null;

        [Parameter(Mandatory = false,
            ValueFromPipeline = false)]
        public byte? Weight = null;

        [Parameter(Mandatory = false,
            ValueFromPipeline = false)]
        public Boolean? UnregisterOnShutdown = null;

        protected override void ProcessRecord()
        {
            if (ParameterSetName.Equals("PdsName"))
            {
                Pds = PdsWrapper.GetPDS().Where(x => x.Host.Equals(PdsName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
            }

            if(Pds!=null)
            {
                // The arguments go in the order Priority, RegistrationInterval, Ttl,
                // UnregisterOnShutdown, Weight, which differs from the field order; keep this
                // matched to UpdateDnsParameters whenever either changes.
                PdsWrapper.UpdateDnsParameters
                (
                    Pds,
                    Priority,
                    RegistrationInterval,
                    Ttl,
                    UnregisterOnShutdown,
                    Weight
                );
            }
            else
            {
                throw new ArgumentException("PdsInstanceNotFound", "PdsName");
            }
        }
    }

    /// <summary>
    /// Sets the management interval of an endpoint; the value is mandatory and unsigned, so
    /// negative input fails binding.
    /// </summary>
    [Cmdlet("Set", "AdmPwdPdsManagedAccountsParameters")]
    public class SetManagedAccountsParameters : PSCmdlet
    {
        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "Pds")]
        public AdmPwd.Types.PdsEndpoint Pds;

        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "PdsName")]
        public string PdsName;

        [Parameter(Mandatory = true,
            ValueFromPipeline = false)]
        public uint ManagementInterval;

        protected override void ProcessRecord()
        {
            if (ParameterSetName.Equals("PdsName"))
            {
                Pds = PdsWrapper.GetPDS().Where(x => x.Host.Equals(PdsName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
            }

            PdsWrapper.UpdateManagedAccountsParameters(Pds, ManagementInterval);
        }
    }

    /// <summary>
    /// Hands the admin role of an endpoint to NewRoleHolder through
    /// PdsWrapper.TransferPdsAdminRole.
    /// </summary>
    [Cmdlet("Move", "AdmPwdPdsAdminRole")]
    public class MovePdsAdminRole : PSCmdlet
    {
        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "Pds")]
        public AdmPwd.Types.PdsEndpoint Pds;

        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "PdsName")]
        public string PdsName;

        [Parameter(Mandatory = true,
            ValueFromPipeline = false)]
        public string NewRoleHolder;

        protected override void ProcessRecord()
        {
            if (ParameterSetName.Equals("PdsName"))
            {
                Pds = PdsWrapper.GetPDS().Where(x => x.Host.Equals(PdsName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
            }

            if (Pds != null)
            {
                PdsWrapper.TransferPdsAdminRole(Pds, NewRoleHolder);
            }
            else
            {
                throw new ArgumentException("PdsInstanceNotFound", "PdsName");
            }
        }
    }

    /// <summary>
    /// Sends a complete ManagedAccountsContainer built from the parameters to
    /// PdsWrapper.SetManagedAccountsContainer. An omitted parameter falls back to its field
    /// default, not to the container's current value.
    /// </summary>
    [Cmdlet("Set", "AdmPwdPdsManagedAccountsContainer")]
    public class SetManagedAccountContainer : PSCmdlet
    {
        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "Pds")]
        public AdmPwd.Types.PdsEndpoint Pds;

        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "PdsName")]
        public string PdsName;

        [Parameter(Mandatory = true,
            ValueFromPipeline = false)]
        public string DistinguishedName;

        /// <summary>
        /// This default and those that follow (43200, 12, LargeSmallNumSpec, 0 and a null key) are
        /// what gets sent whenever the caller omits the parameter.
        /// </summary>
        [Parameter(Mandatory = false,
            ValueFromPipeline = false)]
        public uint PasswordAge = 43200;

        [Parameter(Mandatory = false,
            ValueFromPipeline = false)]
        public uint PasswordLength = 12;

        [Parameter(Mandatory = false,
            ValueFromPipeline = false)]
        public AdmPwd.Types.PasswordComplexity PasswordComplexity = AdmPwd.Types.PasswordComplexity.LargeSmallNumSpec;

        [Parameter(Mandatory = false,
            ValueFromPipeline = false)]
        public uint PasswordHistoryLength = 0;

        /// <summary>
        /// Nullable, so an omitted key reaches the container as null rather than as zero.
        /// </summary>
        [Parameter(Mandatory = false,
            ValueFromPipeline = false)]
        public uint? KeyId = null;

        protected override void ProcessRecord()
        {
            if (ParameterSetName.Equals("PdsName"))
            {
                Pds = PdsWrapper.GetPDS().Where(x => x.Host.Equals(PdsName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();

                // The lookup result is checked inside the PdsName branch, before the container
                // object is built.
                if(Pds == null)
                {
                    throw new ArgumentException("PdsInstanceNotFound", "PdsName");
                }
            }

            // The six constructor arguments are positional; keep their order matched to the
            // ManagedAccountsContainer constructor.
            AdmPwd.Types.ManagedAccountsContainer cont = new AdmPwd.Types.ManagedAccountsContainer
                (
                    DistinguishedName,
                    PasswordAge,
                    PasswordLength,
                    PasswordComplexity,
                    PasswordHistoryLength,
                    KeyId
                );

            PdsWrapper.SetManagedAccountsContainer(this.Pds, cont);
        }
    }

    /// <summary>
    /// Adds a new managed-accounts container through PdsWrapper.AddManagedAccountsContainer, using
    /// the same parameters and defaults as the Set cmdlet.
    /// </summary>
    [Cmdlet("Add", "AdmPwdPdsManagedAccountsContainer")]
    public class AddManagedAccountContainer : PSCmdlet
    {
        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "Pds")]
        public AdmPwd.Types.PdsEndpoint Pds;

        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "PdsName")]
        public string PdsName;

        [Parameter(Mandatory = true,
            ValueFromPipeline = false)]
        public string DistinguishedName;

        [Parameter(Mandatory = false,
            ValueFromPipeline = false)]
        public uint PasswordAge = 43200;

        [Parameter(Mandatory = false,
            ValueFromPipeline = false)]
        public uint PasswordLength = 12;

        [Parameter(Mandatory = false,
            ValueFromPipeline = false)]
        public AdmPwd.Types.PasswordComplexity PasswordComplexity = AdmPwd.Types.PasswordComplexity.LargeSmallNumSpec;

        [Parameter(Mandatory = false,
            ValueFromPipeline = false)]
        public uint PasswordHistoryLength = 0;

        [Parameter(Mandatory = false,
            ValueFromPipeline = false)]
        public uint? KeyId = null;

        protected override void ProcessRecord()
        {
            // The container depends only on the parameters, so building it before resolving the
            // endpoint does not change what is sent.
            AdmPwd.Types.ManagedAccountsContainer cont = new AdmPwd.Types.ManagedAccountsContainer
            (
                DistinguishedName,
                PasswordAge,
                PasswordLength,
                PasswordComplexity,
                PasswordHistoryLength,
                KeyId
            );

            if (ParameterSetName.Equals("PdsName"))
            {
                Pds = PdsWrapper.GetPDS().Where(x => x.Host.Equals(PdsName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
            }

            PdsWrapper.AddManagedAccountsContainer(this.Pds, cont);
        }
    }

    /// <summary>
    /// Adds a mapping from PrimarySid to MappedSid, with an optional description, on an endpoint.
    /// </summary>
    [Cmdlet(VerbsCommon.Add, "AdmPwdPdsSidMapping")]
    public class AddSidMapping : PSCmdlet
    {
        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName="Pds")]
        public AdmPwd.Types.PdsEndpoint Pds;

        [Parameter(Mandatory = true,
            ValueFromPipeline = true,
            ParameterSetName = "PdsName")]
        public string PdsName;

        [Parameter(Mandatory = true,
            ValueFromPipeline = false)]
        public SecurityIdentifier PrimarySid;

        [Parameter(Mandatory = true,
            ValueFromPipeline = false)]
        public SecurityIdentifier MappedSid;

        /// <summary>
        /// Null when omitted, and passed into the SidMapping as given.
        /// </summary>
        [Parameter(Mandatory = false,
            ValueFromPipeline = false)]
        public string Description = null;

        protected override void ProcessRecord()
        {
            // Branches on the parameter set; because Pds and PdsName are each mandatory in their
            // own set, binding always selects one of the two.
            if (ParameterSetName.Equals("Pds"))
            {
                PdsWrapper.AddSidMapping(Pds, new AdmPwd.Types.SidMapping(PrimarySid, MappedSid, Description));
            }
            else
            if (ParameterSetName.Equals("PdsName"))
            {
                // An unmatched name raises PdsInstanceNotFound before the mapping is written.
                Pds = PdsWrapper.GetPDS().Where(x => x.Host.Equals(PdsName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
                if (Pds == null)
                    throw new ArgumentException("PdsInstanceNotFound", "PdsName");
                PdsWrapper.AddSidMapping(Pds, new AdmPwd.Types.SidMapping(PrimarySid, MappedSid, Description));
            }
        }
    }

    /// <summary>
    /// Fetches the password of a managed domain account, writes it as a PSCredential, and can then
    /// request a reset at a given time.
    /// </summary>
    [Cmdlet("Get", "AdmPwdCredential")]
    public class GetCredential : PSCmdlet
    {
        /// <summary>
        /// Position 0 lets the user name be given without its parameter name; each piped string is
        /// processed as its own record.
        /// </summary>
        [Parameter(Mandatory = true, Position = 0,
            ValueFromPipeline = true)]
        public string UserName;

        [Parameter(Mandatory = false, Position = 1, 
            ValueFromPipeline = false)]
        public string ForestDnsName = String.Empty;

        /// <summary>
        /// When set, a reset is requested after the credential has been written.
        /// </summary>
        [Parameter(Mandatory = false, Position = 2, 
            ValueFromPipeline = false)]
        public DateTime? ResetAfter = null;

        protected override void ProcessRecord()
        {
            // ForestDnsName is passed through unchanged, default included, and the identity type
            // is always ManagedDomainAccount.
            var pwd = PdsWrapper.GetPassword(ForestDnsName, UserName, AdmPwd.Types.IdentityType.ManagedDomainAccount, false, false);

            // A null Name becomes an empty string before the PSCredential is built.
            WriteObject(new System.Management.Automation.PSCredential(pwd.Name ?? String.Empty, PasswordToSecureString(pwd.Password)));

            // Because the credential is written first, the caller receives the current password
            // even when a reset follows.
            if (ResetAfter != null)
            {
                PdsWrapper.ResetPassword(ForestDnsName, UserName, AdmPwd.Types.IdentityType.ManagedDomainAccount, (DateTime)ResetAfter);
            }
        }

        /// <summary>
        /// Copies the password one character at a time into a SecureString, then makes it read-only
        /// so no characters can be appended or changed afterwards.
        /// </summary>
        private System.Security.SecureString PasswordToSecureString(string pwd)
        {
            System.Security.SecureString result = new System.Security.SecureString();

            foreach (Char c in pwd)
            {
                result.AppendChar(c);
            }
            result.MakeReadOnly();

            return result;
        }

    }


    /// <summary>
    /// Registers a forest with an endpoint and writes whatever PdsWrapper.AddSupportedForest
    /// returns.
    /// </summary>
    [Cmdlet(VerbsCommon.Add, "AdmPwdPdsSupportedForest")]
    public class AddSupportedForest : PSCmdlet
    {
        [Parameter(Mandatory = true, 
            ValueFromPipeline = true, 
            ParameterSetName = "Pds")]
        public AdmPwd.Types.PdsEndpoint Pds;

        [Parameter(Mandatory = true, 
            ValueFromPipeline = true, 
            ParameterSetName = "PdsName")]
        public string PdsName;

        [Parameter(Mandatory = true, 
            ValueFromPipeline = false)]
        public string ForestName;

        /// <summary>
        /// Optional; when omitted, null is passed in place of a network credential.
        /// </summary>
        [Parameter(Mandatory = false, 
            ValueFromPipeline = false)]
        public PSCredential Credential = null;

        [Parameter(Mandatory = false, 
            ValueFromPipeline = false)]
        public uint? KeyId = null;

        /// <summary>
        /// Present on the command line means true; absent means false.
        /// </summary>
        [Parameter(Mandatory = false, 
            ValueFromPipeline = false)]
        public SwitchParameter OverrideForestName;

        protected override void ProcessRecord()
        {
            if (ParameterSetName.Equals("PdsName"))
            {
                Pds = PdsWrapper.GetPDS().Where(x => x.Host.Equals(PdsName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();

                if (Pds == null)
                {
                    throw new ArgumentException("PdsInstanceNotFound", "PdsName");
                }
            }

            // GetNetworkCredential turns the PSCredential into a NetworkCredential carrying the
            // user name and plain password for the SupportedForest.
            var supForest = new AdmPwd.Types.SupportedForest(
                this.ForestName,
                Credential != null ? Credential.GetNetworkCredential() : null,
                KeyId,
                OverrideForestName);

            WriteObject(PdsWrapper.AddSupportedForest(Pds, supForest));
        }
    }

    /// <summary>
    /// Lists every endpoint that PdsWrapper.GetPDS returns; it takes no parameters and derives from
    /// Cmdlet rather than PSCmdlet.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "AdmPwdPds")]
    public class GetPds : Cmdlet
    {
        /// <summary>
        /// Only defers to the base implementation, as EndProcessing does.
        /// </summary>
        protected override void BeginProcessing()
        {
            base.BeginProcessing();
        }

        protected override void ProcessRecord()
        {
            // With no pipeline parameters, ProcessRecord runs once per invocation and writes each
            // endpoint as a separate pipeline object.
            foreach (var pds in PdsWrapper.GetPDS())
            {
                this.WriteObject(pds);
            }
        }

        protected override void EndProcessing()
        {
            base.EndProcessing();
        }
    }
}
