/*
 * Drives each PdsManagement call against the process-wide Config.PDS settings and checks the
 * result three ways: through the matching Get call, through a fresh Config.PDS.Load of the
 * settings file, or through the IssueCode and Details of the fault that PdsFixture.Fault returns.
 * Each test instance takes a snapshot of the stored settings when it is built. Dispose writes that
 * snapshot back, so each test starts from the same file even when an earlier test moved the admin
 * role or added forests.
 */
using System;
using System.IO;
using System.Linq;
using AdmPwd.PDS;
using Xunit;
using Config = AdmPwd.PDS.Config;

namespace AdmPwd.Tests
{
    // Each management setting changed through PdsManagement and read back, by the admin role
    // ("Domain Admins" as shipped: Administrator). The settings are put back after each test.
    [Collection("PDS")]
    public class PdsManagementTests : IDisposable
    {
        /// <summary>
        /// Two well-formed SIDs that the tests use only as distinct values that Add calls accept.
        /// </summary>
        const string Sid1 = "S-1-5-21-1-2-3-1001", Sid2 = "S-1-5-21-1-2-3-1002";
        readonly PdsFixture f;
        readonly PdsManagement mgmt = new PdsManagement();
        /// <summary>
        /// Field initializers run before the constructor body, so this copy is read from disk
        /// before the test changes anything; Dispose copies its sections back.
        /// </summary>
        readonly Config.PDS saved = Config.PDS.Load(Config.PDS.Instance.FileName);

        public PdsManagementTests(PdsFixture fixture)
        {
            f = fixture;
            PdsFixture.As("Administrator");
        }

        /// <summary>
        /// Restores each top-level section a test can touch by assigning to the settings object
        /// itself, not through mgmt, whose calls are refused once the admin role has moved (see the
        /// second test), then writes the file.
        /// </summary>
        public void Dispose()
        {
            var pds = Config.PDS.Instance;
            pds.SupportedForests = saved.SupportedForests;
            pds.AccessControl = saved.AccessControl;
            pds.Dns = saved.Dns;
            pds.License = saved.License;
            pds.PDSAdmin = saved.PDSAdmin;
            pds.ManagedAccounts = saved.ManagedAccounts;
            pds.Save();
        }

        [Fact]
        public void ForestCredentialsAreStoredEncryptedAndReadBackClear()
        {
            // AddSupportedForest answers with the key it was given; the second forest below is
            // added with no credentials and no key.
            Assert.Equal(f.KeyId, mgmt.AddSupportedForest(new AddSupportedForestRequest { DnsName = "corp.example", UserName = "CORP\\pds", Password = "Forest-Pw1", KeyId = f.KeyId }).KeyId);
            mgmt.AddSupportedForest(new AddSupportedForestRequest { DnsName = "other.example" });
            var forests = mgmt.GetSupportedForest(new GetSupportedForestRequest()).Forests;
            // Get returns the password in clear and the key as a nullable uint, hence the (uint?)
            // cast in the expected tuple.
            Assert.Equal(("CORP\\pds", "Forest-Pw1", (uint?)f.KeyId), (forests[0].User, forests[0].Password, forests[0].KeyId));
            // A forest added by name alone reads back with both User and KeyId null.
            Assert.Equal((null, null), (forests[1].User, forests[1].KeyId));
            // A fresh Load reads the file, not the in-memory instance, so this checks what was
            // stored: a non-empty password that differs from the clear text.
            var onDisk = Config.PDS.Load(Config.PDS.Instance.FileName).SupportedForests[0];
            Assert.False(string.IsNullOrEmpty(onDisk.Password));
            Assert.NotEqual("Forest-Pw1", onDisk.Password);
            // The public service lists forest names in the order they were added.
            Assert.Equal(new[] { "corp.example", "other.example" }, new AdmPwdPds().GetSupportedForestNames().ForestNames);

            // The duplicate check ignores case, so CORP.example collides with corp.example.
            Assert.Contains("already exists", PdsFixture.Fault(() => mgmt.AddSupportedForest(new AddSupportedForestRequest { DnsName = "CORP.example" })).Details);
            // A name without a key drops the credentials.
            mgmt.SetSupportedForest(new SetSupportedForestRequest { DnsName = "corp.example", UserName = "CORP\\other", Password = "x" });
            // A user was given but no KeyId, so User reads back null rather than CORP\other.
            Assert.Null(mgmt.GetSupportedForest(new GetSupportedForestRequest()).Forests[0].User);
            mgmt.RemoveSupportedForest(new RemoveSupportedForestRequest { DnsName = "corp.example" });
            // Removing the same name a second time faults with "not found" instead of doing
            // nothing.
            Assert.Contains("not found", PdsFixture.Fault(() => mgmt.RemoveSupportedForest(new RemoveSupportedForestRequest { DnsName = "corp.example" })).Details);
            Assert.Equal("other.example", Assert.Single(mgmt.GetSupportedForest(new GetSupportedForestRequest()).Forests).ForestName);
        }

        [Fact]
        public void AdminRoleIsCheckedOnEveryCallAndTransfers()
        {
            PdsFixture.As("alice");
            // This Add is expected to be refused before it changes anything: the fault carries the
            // Add call's own issue code, and no mapping reaches the settings.
            var fault = PdsFixture.Fault(() => mgmt.AddSidMapping(new AddSidMappingRequest { PrimarySid = Sid1, MappedSid = Sid2 }));
            Assert.Equal((IssueType.CannotAddSidMapping, "Access denied"), (fault.IssueCode, fault.Details));
            Assert.Empty(Config.PDS.Instance.AccessControl.SidMappings);

            PdsFixture.As("Administrator");
            // The role moves to a group name and is written to disk at once, as the fresh Load
            // below shows; the previous holder loses access immediately.
            mgmt.TransferPdsAdminRole(new TransferPdsAdminRoleRequest { NewRoleHolder = "PDS-Admins" });
            Assert.Equal("PDS-Admins", mgmt.GetPdsAdminsRoleName().PdsAdminRoleName);
            Assert.Equal("PDS-Admins", Config.PDS.Load(Config.PDS.Instance.FileName).PDSAdmin.Role);
            Assert.Equal("Access denied", PdsFixture.Fault(() => mgmt.GetSidMapping(new GetSidMappingRequest())).Details);
            PdsFixture.As("pdsadmin");
            // The same Get now succeeds, and the list is empty because the refused Add stored
            // nothing.
            Assert.Empty(mgmt.GetSidMapping(new GetSidMappingRequest()).Mappings);
        }

        [Fact]
        public void SidMappingsAndMandatoryGroupsChange()
        {
            // Set finds the mapping by PrimarySid and replaces both the mapped SID and the
            // description.
            mgmt.AddSidMapping(new AddSidMappingRequest { PrimarySid = Sid1, MappedSid = Sid2, Description = "first" });
            mgmt.SetSidMapping(new SetSidMappingRequest { PrimarySid = Sid1, MappedSid = "S-1-5-32-544", Description = "second" });
            var m = Assert.Single(mgmt.GetSidMapping(new GetSidMappingRequest()).Mappings);
            Assert.Equal((Sid1, "S-1-5-32-544", "second"), (m.PrimarySid, m.MappedSid, m.Description));
            // A second Add for an existing PrimarySid faults even though its MappedSid differs
            // from the stored one.
            Assert.Equal(IssueType.CannotAddSidMapping, PdsFixture.Fault(() => mgmt.AddSidMapping(new AddSidMappingRequest { PrimarySid = Sid1, MappedSid = Sid2 })).IssueCode);
            mgmt.RemoveSidMapping(new RemoveSidMappingRequest { PrimarySid = Sid1 });
            Assert.Empty(mgmt.GetSidMapping(new GetSidMappingRequest()).Mappings);

            mgmt.AddMandatoryGroup(new AddMandatoryGroupRequest { MandatoryGroupSid = Sid2 });
            Assert.Equal(new[] { Sid2 }, mgmt.GetMandatoryGroup(new GetMandatoryGroupRequest()).MandatoryGroups);
            // A value that does not parse as a SID is refused with the mandatory-group issue code.
            Assert.Equal(IssueType.CannotAddMandatoryGroup, PdsFixture.Fault(() => mgmt.AddMandatoryGroup(new AddMandatoryGroupRequest { MandatoryGroupSid = "not a SID" })).IssueCode);
            mgmt.RemoveMandatoryGroup(new RemoveMandatoryGroupRequest { MandatoryGroupSid = Sid2 });
            Assert.Empty(mgmt.GetMandatoryGroup(new GetMandatoryGroupRequest()).MandatoryGroups);
        }

        [Fact]
        public void ManagedAccountsContainersAndIntervalChange()
        {
            const string dn = "OU=Managed Accounts,OU=PDS Test," + PdsFixture.Domain;
            // The container is keyed by DN and starts with age 30, length 16, history 3 and a key.
            mgmt.AddManagedAccountContainer(new AddManagedAccountsContainerRequest { Container = new ManagedAccountsContainer { DN = dn, PasswordAge = 30, PasswordLength = 16, PasswordHistoryLength = 3, PasswordComplexity = Complexity.LargeSmallNum, KeyId = f.KeyId } });
            // Set replaces every value for the same DN, so the read below gives 60, 20, 5 and
            // Large rather than the values from the Add.
            mgmt.SetManagedAccountContainer(new SetManagedAccountsContainerRequest { Container = new ManagedAccountsContainer { DN = dn, PasswordAge = 60, PasswordLength = 20, PasswordHistoryLength = 5, PasswordComplexity = Complexity.Large } });
            var c = Assert.Single(mgmt.GetManagedAccountContainer(new GetManagedAccountsContainerRequest()).Container);
            Assert.Equal((dn, 60u, 20u, 5u, Complexity.Large), (c.DN, c.PasswordAge, c.PasswordLength, c.PasswordHistoryLength, c.PasswordComplexity));
            // A container with no DN is refused with a message saying the field must be specified.
            Assert.Contains("must be specified", PdsFixture.Fault(() => mgmt.AddManagedAccountContainer(new AddManagedAccountsContainerRequest { Container = new ManagedAccountsContainer() })).Details);
            mgmt.RemoveManagedAccountContainer(new RemoveManagedAccountsContainerRequest { DN = dn });
            Assert.Empty(mgmt.GetManagedAccountContainer(new GetManagedAccountsContainerRequest()).Container);

            mgmt.UpdateManagedAccountsParameters(new UpdateManagedAccountsParametersRequest { ManagementInterval = 120 });
            // An empty request changes nothing: the interval set just before stays at 120.
            mgmt.UpdateManagedAccountsParameters(new UpdateManagedAccountsParametersRequest());
            Assert.Equal(120u, mgmt.GetManagedAccountsParameters().ManagementInterval);
        }

        [Fact]
        public void LicenceDnsAndAccessControlChange()
        {
            // The licence is read once, from the shipped path (no file: the free limits); a new path is saved for the next read.
            Assert.Equal((25u, 1u), (mgmt.GetLicenseInfo().LicensedMachines, mgmt.GetLicenseInfo().LicensedManagedAccounts));
            string licence = Path.GetTempFileName();
            mgmt.UpdateLicenseFile(new UpdateLicenseFileRequest { Path = licence });
            Assert.Equal(licence, mgmt.GetLicenseInfo().LicenseFilePath);
            // The new path is written to the settings file at once.
            Assert.Equal(licence, Config.PDS.Load(Config.PDS.Instance.FileName).License.File);
            File.Delete(licence);
            Assert.Equal(IssueType.CannotUpdateLicenseFile, PdsFixture.Fault(() => mgmt.UpdateLicenseFile(new UpdateLicenseFileRequest { Path = licence })).IssueCode);

            mgmt.AddAutodiscoverDomain(new AddAutodiscoverDomainRequest { Domain = "admpwd.test" });
            mgmt.AddAutodiscoverDomain(new AddAutodiscoverDomainRequest { Domain = "corp.example" });
            // Removal matches regardless of case, so CORP.example removes corp.example.
            mgmt.RemoveAutodiscoverDomain(new RemoveAutodiscoverDomainRequest { Domain = "CORP.example" });
            Assert.Equal(new[] { "admpwd.test" }, mgmt.GetAutodiscoverDomain().Domain);
            // Removing a domain that is no longer listed faults.
            Assert.Equal(IssueType.CannotUpdateAutodiscoverDomain, PdsFixture.Fault(() => mgmt.RemoveAutodiscoverDomain(new RemoveAutodiscoverDomainRequest { Domain = "corp.example" })).IssueCode);
            // Fields left out keep their values.
            mgmt.UpdateDnsParameters(new UpdateDnsParametersRequest { Priority = 5, Ttl = 600, UnregisterOnShutdown = false });
            var dns = mgmt.GetDnsParameters();
            // Only Priority, Ttl and UnregisterOnShutdown were sent; Weight 100 and
            // RegistrationInterval 86400 are the values already stored.
            Assert.Equal((5, 100, 600, 86400, false), ((int)dns.Priority, (int)dns.Weight, (int)dns.Ttl, dns.RegistrationInterval, dns.UnregisterOnShutdown));

            mgmt.AddMandatoryGroup(new AddMandatoryGroupRequest { MandatoryGroupSid = Sid1 });
            // Only HonorFullControlPermission is sent; HonorAllExtendedRightsPermission stays
            // false and the group added just before is still listed.
            mgmt.UpdateAccessControlParameters(new UpdateAccessControlParametersRequest { HonorFullControlPermission = true });
            var ac = mgmt.GetAccessControlParameters();
            Assert.Equal((true, false, Sid1), (ac.HonorFullControlPermission, ac.HonorAllExtendedRightsPermission, ac.MandatoryGroups.Single()));
            // A MandatoryGroups array replaces the list, so Sid1 is gone and only Sid2 remains,
            // while HonorFullControlPermission from the previous update stays true.
            mgmt.UpdateAccessControlParameters(new UpdateAccessControlParametersRequest { MandatoryGroups = new[] { Sid2 }, HonorLocalGroupsFromRemoteComputerDomain = true });
            // On disk each mandatory group is an object whose SidString holds the SID.
            var back = Config.PDS.Load(Config.PDS.Instance.FileName).AccessControl;
            Assert.Equal((true, true, Sid2), (back.HonorFullControlPermission, back.HonorLocalGroupsFromRemoteComputerDomain, back.MandatoryGroups.Single().SidString));
        }
    }
}
