/*
 * Integration tests of the PdsWrapper client API against a running service found through the
 * registry's endpoint list. They cover keys and roles, reading and resetting a computer's
 * password, permission and environment reports, round trips of the service's stored settings, and
 * discovery when instances are unreachable or several are registered. A class fixture, shared by
 * all tests, stores on CLI01 a password encrypted with a key the service has just generated, so
 * the read tests know the plaintext. Settings tests undo their changes in finally blocks, and the
 * last test runs the example program under Mono.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.DirectoryServices.Protocols;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Principal;
using System.ServiceModel;
using System.Text;
using AdmPwd.PDSUtils;
using AdmPwd.Types;
using AdmPwd.Utils;
using Xunit;
using PasswordComplexity = AdmPwd.Types.PasswordComplexity;

namespace AdmPwd.Tests
{
    // The client library against the service tools/test.sh starts (caller ADMPWD\Administrator,
    // settings and key store fresh in run/test/), found through the registry's PDSList
    // (MONO_REGISTRY_PATH). Writes go to CLI01 and to settings the tests put back.
    public class PdsClientTests : IClassFixture<PdsClientTests.Cli01Password>
    {
        // What an agent does: encrypts the password with a public key of the service (as the key
        // store decrypts: UTF-16, OAEP) and stores it with its expiry and history on CLI01.
        public class Cli01Password
        {
            public const string DN = "CN=CLI01,OU=Workstations,OU=PDS Test,DC=admpwd,DC=test";
            public const string Password = "CLI01-Pw-1";
            public static readonly DateTime Expires = new DateTime(2031, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            /// <summary>
            /// Generated through the service at fixture creation, so the service's key store holds
            /// the private half needed to decrypt CLI01's password.
            /// </summary>
            public readonly PublicKey Key = PdsWrapper.GenerateKeyPair(2048);

            public Cli01Password()
            {
                var rsa = new RSACryptoServiceProvider();
                rsa.ImportCspBlob(Convert.FromBase64String(Key.Key));
                // UTF-16 bytes with OAEP padding, as the key store expects.
                var cipher = Convert.ToBase64String(rsa.Encrypt(Encoding.Unicode.GetBytes(Password), true));
                using (var conn = DirectoryUtils.GetLdapConnection(null, ConnectionType.LDAP))
                {
                    // Format pairs the key id with the ciphertext in one attribute value, so the
                    // service knows which key decrypts it.
                    conn.SendRequest(new ModifyRequest(DN, DirectoryAttributeOperation.Replace, Constants.PasswordAttributeName, RawPasswordInfo.Format(Key.ID, cipher)));
                    // The expiry is stored as a file-time count in decimal text.
                    conn.SendRequest(new ModifyRequest(DN, DirectoryAttributeOperation.Replace, Constants.TimestampAttributeName, Expires.ToFileTimeUtc().ToString()));
                    // A single history entry holding the same ciphertext as the current password.
                    conn.SendRequest(new ModifyRequest(DN, DirectoryAttributeOperation.Replace, Constants.PasswordHistoryAttributeName,
                        RawPasswordHistoryInfo.Format(new DateTime(2025, 1, 1, 0, 0, 0, DateTimeKind.Utc), Key.ID, cipher)));
                }
            }
        }

        /// <summary>
        /// The repository root, four levels above the test assembly. CodeBase is a URI, so
        /// LocalPath turns it into a file path first.
        /// </summary>
        public static readonly string Root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new Uri(typeof(PdsClientTests).Assembly.CodeBase).LocalPath), "../../../.."));

        // Runs a program of the build under Mono; returns its exit code and its stdout and stderr.
        public static (int Code, string Output) Mono(string program, string registryPath, params string[] args)
        {
            // Each argument is wrapped in double quotes so paths with spaces stay one argument;
            // quotes inside an argument are not escaped.
            var start = new ProcessStartInfo("mono", string.Join(" ", new[] { Path.Combine(Root, program) }.Concat(args).Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true,
            };
            // With null, the child inherits the test process's registry path.
            if (registryPath != null)
                start.EnvironmentVariables["MONO_REGISTRY_PATH"] = registryPath;
            using (var p = Process.Start(start))
            {
                // Stderr is drained asynchronously while stdout is read to the end, so a full pipe
                // on either side cannot stall the child.
                var error = p.StandardError.ReadToEndAsync();
                var output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                // The returned text is stdout followed by stderr.
                return (p.ExitCode, output + error.Result);
            }
        }

        /// <summary>
        /// Single throws unless discovery yields exactly one endpoint.
        /// </summary>
        static PdsEndpoint Local => PdsWrapper.GetPDS().Single();

        readonly Cli01Password cli01;

        public PdsClientTests(Cli01Password cli01)
        {
            this.cli01 = cli01;
        }

        [Fact]
        public void KeysAndRoles()
        {
            Assert.True(PdsWrapper.IsPDSAdmin());
            Assert.Equal("Domain Admins", PdsWrapper.GetKeyAdminsRoleName().Name);
            Assert.Equal(new[] { 2048, 3072, 4096 }, PdsWrapper.GetSupportedKeySizes().Select(k => k.Size));
            // The public key the service returns for the fixture's id matches the one it handed
            // out at generation.
            Assert.Equal((2048, cli01.Key.Key), (cli01.Key.Size, PdsWrapper.GetPublicKey(cli01.Key.ID).Key));
            Assert.Contains(cli01.Key.ID, PdsWrapper.GetPublicKeys().Select(k => k.ID));

            // A service fault reaches the caller as PDSException with the fault's issue code.
            var e = Assert.Throws<PDSException>(() => PdsWrapper.GenerateKeyPair(1024));
            // 1024 is outside the service's accepted sizes.
            Assert.Equal((IssueType.CannotGenerateKeyPair, "Key size out of accepted range"), (e.IssueCode, e.Details));
        }

        [Fact]
        public void ReadsAndResetsComputerPassword()
        {
            // With the fourth argument true, the history the fixture stored is returned decrypted
            // along with the current password.
            var info = PdsWrapper.GetPassword(null, "CLI01", IdentityType.LocalComputerAdmin, true, false);
            Assert.Equal(("CLI01", Cli01Password.DN, Cli01Password.Password, Cli01Password.Expires, cli01.Key.ID),
                (info.Name, info.DistinguishedName, info.Password, info.ExpirationTimestamp, info.KeyId));
            var history = Assert.Single(info.PasswordHistory);
            // The single history entry reports the current expiry as its ValidUntil.
            Assert.Equal((Cli01Password.Password, Cli01Password.Expires), (history.Password, history.ValidUntil));
            var secure = PdsWrapper.GetSecurePassword(null, "CLI01", IdentityType.LocalComputerAdmin, false, false);
            // NetworkCredential is used to turn the SecureString back into plain text for
            // comparison.
            Assert.Equal(Cli01Password.Password, new NetworkCredential("", secure.Password).Password);

            var when = new DateTime(2030, 6, 1, 0, 0, 0, DateTimeKind.Utc);
            var reset = PdsWrapper.ResetPassword(null, "CLI01", IdentityType.LocalComputerAdmin, when);
            Assert.Equal((Cli01Password.DN, PasswordResetState.PasswordReset), (reset.DistinguishedName, reset.Status));
            // Reading again confirms the new expiry was stored, not just reported by the reset
            // call.
            Assert.Equal(when, PdsWrapper.GetPassword(null, "CLI01", IdentityType.LocalComputerAdmin, false, false).ExpirationTimestamp);

            // WKS01 is refused to this caller, and the refusal arrives as a PDSException carrying
            // AccessDenied.
            Assert.Equal(IssueType.AccessDenied, Assert.Throws<PDSException>(() => PdsWrapper.GetPassword(null, "WKS01", IdentityType.LocalComputerAdmin, false, false)).IssueCode);
            Assert.Equal(IssueType.ComputerNotFound, Assert.Throws<PDSException>(() => PdsWrapper.ResetPassword(null, "NOSUCHPC", IdentityType.LocalComputerAdmin, when)).IssueCode);
        }

        [Fact]
        public void UserPermissionsAndEnvironmentStatus()
        {
            // carol may read every password below OU=PDS Test as a PDS-Readers member, but is denied WKS01's.
            var stats = PdsWrapper.GetUserPermissions(null, "WKS01", "carol@admpwd.test");
            Assert.Equal(@"ADMPWD\carol", stats.UserName);
            // Sorted because the order of permission entries is not fixed.
            Assert.Equal(new[] { "Allow", "Deny" }, stats.Permissions.Select(p => p.AccessType).OrderBy(t => t));

            // The free limits; the usage counts come from the service's worker, half a minute after its start.
            var status = PdsWrapper.GetEnvironmentStats();
            Assert.Equal("admpwd.test", Assert.Single(status.Domains).Name);
            // Both limits are compared together as a tuple.
            Assert.Equal((25u, 1u), (status.LicensedMachines, status.LicensedManagedAccounts));
        }

        [Fact]
        public void SupportedForestRoundTrip()
        {
            var forest = new SupportedForest("cli.example", new NetworkCredential("pds", "Forest-Pw1", "CLI"), cli01.Key.ID, false);
            // Adding returns the stored forest, whose key id must be the one passed in.
            Assert.Equal(cli01.Key.ID, PdsWrapper.AddSupportedForest(Local, forest).KeyId);
            try
            {
                var stored = Assert.Single(PdsWrapper.GetSupportedForest(Local));
                Assert.Equal(("cli.example", @"CLI\pds", "Forest-Pw1"), (stored.ForestName, stored.User.UserName, stored.User.Password));
                Assert.Equal(new[] { "cli.example" }, PdsWrapper.GetSupportedForestNames());

                // Set replaces the entry with the same forest name.
                PdsWrapper.SetSupportedForest(Local, new SupportedForest("cli.example", new NetworkCredential("pds2", "Forest-Pw2", "CLI"), cli01.Key.ID, false));
                Assert.Equal(@"CLI\pds2", Assert.Single(PdsWrapper.GetSupportedForest(Local)).User.UserName);
                // A credential without a domain (as read back) keeps its user name as it is.
                PdsWrapper.SetSupportedForest(Local, Assert.Single(PdsWrapper.GetSupportedForest(Local)));
                Assert.Equal(@"CLI\pds2", Assert.Single(PdsWrapper.GetSupportedForest(Local)).User.UserName);
                // A credential with no domain keeps the bare user name.
                PdsWrapper.AddSupportedForest(Local, new SupportedForest("plain.example", new NetworkCredential("pds", "Forest-Pw3"), cli01.Key.ID, false));
                Assert.Equal("pds", PdsWrapper.GetSupportedForest(Local).Single(f => f.ForestName == "plain.example").User.UserName);
            }
            finally
            {
                // Every stored forest is removed, including plain.example, even if an assertion
                // above failed.
                foreach (var stored in PdsWrapper.GetSupportedForest(Local))
                    PdsWrapper.RemoveSupportedForest(Local, stored);
            }
            Assert.Empty(PdsWrapper.GetSupportedForest(Local));
        }

        [Fact]
        public void SidMappingAndManagedAccountsContainerRoundTrip()
        {
            var primary = new SecurityIdentifier("S-1-5-21-1-2-3-1001");
            PdsWrapper.AddSidMapping(Local, new SidMapping(primary, new SecurityIdentifier("S-1-5-21-4-5-6-1002"), "cli"));
            try
            {
                PdsWrapper.UpdateSidMapping(Local, new SidMapping(primary, new SecurityIdentifier("S-1-5-21-4-5-6-1003"), "cli 2"));
                var mapping = Assert.Single(PdsWrapper.GetSidMapping(Local));
                // The update replaced the mapped SID and description of the mapping keyed by the
                // primary SID.
                Assert.Equal((primary.Value, "S-1-5-21-4-5-6-1003", "cli 2"), (mapping.PrimarySid.Value, mapping.MappedSid.Value, mapping.Description));
            }
            finally
            {
                PdsWrapper.RemoveSidMapping(Local, primary);
            }
            Assert.Empty(PdsWrapper.GetSidMapping(Local));

            const string dn = "OU=CLI Accounts,OU=PDS Test,DC=admpwd,DC=test";
            // Arguments in order: DN, password age, length, complexity, history length and key id,
            // matching the tuple checked below.
            PdsWrapper.AddManagedAccountsContainer(Local, new ManagedAccountsContainer(dn, 600, 14, PasswordComplexity.LargeSmallNum, 2, cli01.Key.ID));
            try
            {
                PdsWrapper.SetManagedAccountsContainer(Local, new ManagedAccountsContainer(dn, 1200, 16, PasswordComplexity.LargeSmallNumSpec, 3, cli01.Key.ID));
                var container = Assert.Single(PdsWrapper.GetManagedAccountsContainer(Local));
                // KeyId is nullable, hence the cast on the expected value.
                Assert.Equal((dn, 1200u, 16u, PasswordComplexity.LargeSmallNumSpec, 3u, (uint?)cli01.Key.ID),
                    (container.DN, container.PasswordAge, container.PasswordLength, container.Complexity, container.PasswordHistoryLength, container.KeyId));
            }
            finally
            {
                PdsWrapper.RemoveManagedAccountsContainer(Local, dn);
            }
            Assert.Empty(PdsWrapper.GetManagedAccountsContainer(Local));
        }

        [Fact]
        public void ServiceParametersRoundTrip()
        {
            try
            {
                // Arguments in order: priority, registration interval, TTL, unregister on shutdown
                // and weight, as read back below.
                PdsWrapper.UpdateDnsParameters(Local, 5, 3600, 600, false, 7);
                var dns = PdsWrapper.GetDnsParameters(Local);
                Assert.Equal(((byte)5, 3600, (ushort)600, false, (ushort)7), (dns.Priority, dns.RegistrationInterval, dns.Ttl, dns.UnregisterOnShutdown, dns.Weight));

                // The null second argument reads back as false for HonorFullControl.
                PdsWrapper.UpdateAccessControlParameters(Local, true, null, true, new[] { new SecurityIdentifier("S-1-5-11") });
                var access = PdsWrapper.GetAccessControlParameters(Local);
                Assert.Equal((true, false, true), (access.HonorAllExtendedRights, access.HonorFullControl, access.HonorLocalGroupsFromRemoteComputerDomain));

                PdsWrapper.UpdateManagedAccountsParameters(Local, 1200);
                Assert.Equal(1200u, PdsWrapper.GetManagedAccountsParameters(Local).ManagementInterval);

                // The role moves to Domain Users, and the caller, a member of it, stays an admin.
                PdsWrapper.TransferPdsAdminRole(Local, "Domain Users");
                Assert.Equal("Domain Users", PdsWrapper.GetPdsAdminRoleName(Local).Name);
                Assert.True(PdsWrapper.IsPDSAdmin());
            }
            finally
            {
                // The finally block puts back these values even when an assertion fails, so later
                // tests see unchanged settings.
                PdsWrapper.UpdateDnsParameters(Local, 100, 86400, 1200, true, 100);
                PdsWrapper.UpdateAccessControlParameters(Local, false, false, false, new SecurityIdentifier[0]);
                PdsWrapper.UpdateManagedAccountsParameters(Local, 600);
                PdsWrapper.TransferPdsAdminRole(Local, "Domain Admins");
            }

            // A management fault stays a FaultException, with the service's message.
            var license = PdsWrapper.GetLicenseParameters(Local);
            Assert.Equal((25u, 1u), (license.LicensedSeats, license.LicensedManagedAccounts));
            // A bad license path faults with its own path as the message and is not wrapped in
            // PDSException.
            Assert.Equal("/nonexistent/License.xml", Assert.ThrowsAny<FaultException>(() => PdsWrapper.UpdateLicenseFilePath(Local, "/nonexistent/License.xml")).Message);
            // The failed update leaves the stored path unchanged.
            Assert.Equal(license.LicenseFilePath, PdsWrapper.GetLicenseParameters(Local).LicenseFilePath);
        }

        [Fact]
        public void NoReachableInstanceFailsAndTheListIsFoundAgain()
        {
            // The connection type is internal, so it is reached through reflection.
            var connection = typeof(PdsWrapper).Assembly.GetType("AdmPwd.PDSUtils.ServiceConnection");
            var dead = Activator.CreateInstance(connection);
            // An instance whose only endpoint is localhost on port 1.
            connection.GetField("_endpoints", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dead, new List<PdsEndpoint> { new PdsEndpoint("localhost", 1, 100, 100, 1200) });
            // The dead instance replaces the static shared instance, so the next wrapper call uses
            // it.
            connection.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, dead);

            Assert.Equal("None of discovered services seems to be reachable", Assert.Throws<AutodiscoverException>(() => PdsWrapper.IsPDSAdmin()).Message);
            // The following call succeeds, and the endpoint list again points at the service's
            // port instead of port 1, so the dead instance is not kept.
            Assert.True(PdsWrapper.IsPDSAdmin());
            Assert.Equal(61184, Local.Port);
        }

        // Another instance (PDS2) with a better priority in the domain's SRV records comes first,
        // unless this machine's own (PDS1, the test service's) is preferred.
        [Fact]
        public void DiscoveryPutsThisMachineFirstWhenPreferred()
        {
            // GetAutodiscoverData is called through reflection with the prefer-this-machine flag
            // as its only argument.
            var discover = typeof(PdsWrapper).Assembly.GetType("AdmPwd.PDSUtils.AutodiscoverClient").GetMethod("GetAutodiscoverData");
            Func<bool, string[]> hosts = prefer => ((List<PdsEndpoint>)discover.Invoke(null, new object[] { prefer })).Select(e => e.Host).ToArray();
            // The current machine-name variable is saved so it can be put back after each
            // registration as PDS2.
            string name = Environment.GetEnvironmentVariable("ADMPWD_COMPUTER_NAME");
            Action<bool> pds2 = remove =>
            {
                Environment.SetEnvironmentVariable("ADMPWD_COMPUTER_NAME", "PDS2");
                // Registers PDS2 with priority 50 on the service's port; the last argument set to
                // true removes the record instead.
                PDS.DNSApi.RegisterAutodiscoverData("PDS2", "admpwd.test", 61184, 50, 100, 1200, remove);
                Environment.SetEnvironmentVariable("ADMPWD_COMPUTER_NAME", name);
            };
            pds2(false);
            try
            {
                Assert.Equal(new[] { "PDS2.admpwd.test", "PDS1.admpwd.test" }, hosts(false));
                Assert.Equal(new[] { "PDS1.admpwd.test", "PDS2.admpwd.test" }, hosts(true));
            }
            finally
            {
                // The PDS2 record is removed even if an assertion fails, so later discovery sees
                // only PDS1.
                pds2(true);
            }
        }

        // The example (examples/ShowPassword) finds the service through the registry's PDSList, and
        // without one through its SRV record in Samba's DNS, and prints CLI01's password.
        [Theory]
        [InlineData(true, "PDS localhost:61184")]
        [InlineData(false, "PDS PDS1.admpwd.test:61184")]
        public void ExampleFindsServiceAndPrintsPassword(bool registry, string found)
        {
            // Without the registry flag, the registry path points at a folder with no PDSList, so
            // the example must fall back to DNS.
            var run = Mono("examples/ShowPassword/bin/Debug/ShowPassword.exe", registry ? null : Path.Combine(Root, "run/test/no-registry"), "CLI01");
            // The program's output is used as the failure message.
            Assert.True(run.Code == 0, run.Output);
            Assert.StartsWith(found, run.Output);
            Assert.Contains(Cli01Password.DN + ": " + Cli01Password.Password, run.Output);
        }
    }
}
