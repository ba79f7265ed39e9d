using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using AdmPwd.PDS;
using AdmPwd.PDS.KeyStore;
using RawPasswordInfo = AdmPwd.Types.RawPasswordInfo;
using RawPasswordHistoryInfo = AdmPwd.Types.RawPasswordHistoryInfo;
using AdmPwd.Utils;
using Xunit;
using Ldap = Novell.Directory.Ldap;

namespace AdmPwd.Tests
{
    // The service objects as the service joins them, in process, against the Samba AD DC and its seed
    // (tools/samba-seed.py). The fixture makes a key pair in the service's key store and a computer and
    // a managed account of this run, their passwords encrypted with it; it removes them at the end.
    public sealed class PdsFixture : IDisposable
    {
        public const string Domain = "DC=admpwd,DC=test";
        public readonly string Computer = "SVCT" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant();
        public readonly string Account = "svct-" + Guid.NewGuid().ToString("N").Substring(0, 6);
        public readonly string EventLog = Path.GetTempFileName(), PreviousEventLog = Environment.GetEnvironmentVariable("ADMPWD_EVENT_LOG");
        public readonly uint KeyId;
        public string ComputerDN => "CN=" + Computer + ",OU=Workstations,OU=PDS Test," + Domain;
        public string AccountDN => "CN=" + Account + ",OU=Managed Accounts,OU=PDS Test," + Domain;

        public PdsFixture()
        {
            Environment.SetEnvironmentVariable("ADMPWD_EVENT_LOG", EventLog);
            // What the service's licence worker does first: load the forests, here the local one.
            DomainMap.Instance.Load(new List<string>());
            KeyId = KeyStoreProvider.Instance.GenerateKeyPair(2048);
            // The oldest entry of the computer's history is encrypted with a key the store does not hold.
            var computer = Stored("Svct-Current", (new DateTime(2025, 3, 1), KeyId, "Svct-Current"), (new DateTime(2025, 2, 1), KeyId, "Svct-Older"), (new DateTime(2025, 1, 1), 999u, null));
            Ldap(c =>
            {
                c.Add(new Ldap.LdapEntry(ComputerDN, With(computer, "computer", Computer + "$", "4096")));
                c.Add(new Ldap.LdapEntry(AccountDN, With(Stored("Acct-Current", (new DateTime(2025, 3, 1), KeyId, "Acct-Current")), "user", Account, "514")));
            });
        }

        // Expires 2031-01-01; a history entry without a password holds data no key decrypts.
        Ldap.LdapAttributeSet Stored(string password, params (DateTime since, uint keyId, string password)[] history)
        {
            uint id = KeyId;
            var set = new Ldap.LdapAttributeSet
            {
                new Ldap.LdapAttribute(Constants.PasswordAttributeName, RawPasswordInfo.Format(KeyId, KeyStoreProvider.Instance.Encrypt(ref id, password))),
                new Ldap.LdapAttribute(Constants.TimestampAttributeName, new DateTime(2031, 1, 1).ToFileTimeUtc().ToString()),
            };
            set.Add(new Ldap.LdapAttribute(Constants.PasswordHistoryAttributeName, history.Select(h =>
                RawPasswordHistoryInfo.Format(h.since, h.keyId, h.password == null ? "AAAA" : KeyStoreProvider.Instance.Encrypt(ref h.keyId, h.password))).ToArray()));
            return set;
        }

        static Ldap.LdapAttributeSet With(Ldap.LdapAttributeSet set, string objectClass, string sam, string uac)
        {
            set.Add(new Ldap.LdapAttribute("objectClass", objectClass));
            set.Add(new Ldap.LdapAttribute("sAMAccountName", sam));
            set.Add(new Ldap.LdapAttribute("userAccountControl", uac));
            return set;
        }

        public static void Ldap(Action<Ldap.LdapConnection> action)
        {
            var server = Environment.GetEnvironmentVariable("ADMPWD_LDAP_SERVER").Split(':');
            var conn = new Ldap.LdapConnection();
            conn.Connect(server[0], int.Parse(server[1]));
            conn.Bind(3, Environment.GetEnvironmentVariable("ADMPWD_LDAP_USER"), Environment.GetEnvironmentVariable("ADMPWD_LDAP_PASSWORD"));
            try { action(conn); } finally { conn.Disconnect(); }
        }

        public static void As(string account) => Environment.SetEnvironmentVariable("ADMPWD_CALLER", "ADMPWD\\" + account);

        public static ServiceFault Fault(Action call) => Assert.Throws<FaultException<ServiceFault>>(call).Detail;

        public string[] Events() => File.ReadAllLines(EventLog);

        public static string KeyFile(uint id) => Path.Combine(Path.GetDirectoryName(PDS.Config.PDS.Instance.FileName), "CryptoKeyStorage", id + ".key");

        public void Dispose()
        {
            Ldap(c => { c.Delete(ComputerDN); c.Delete(AccountDN); });
            File.Delete(KeyFile(KeyId));
            Environment.SetEnvironmentVariable("ADMPWD_EVENT_LOG", PreviousEventLog);
            File.Delete(EventLog);
        }
    }

    [CollectionDefinition("PDS")]
    public class PdsCollection : ICollectionFixture<PdsFixture> { }

    [Collection("PDS")]
    public class AdmPwdPdsTests
    {
        readonly PdsFixture f;
        readonly AdmPwdPds pds = new AdmPwdPds();

        public AdmPwdPdsTests(PdsFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void ReaderGetsComputerPasswordWithHistory()
        {
            PdsFixture.As("alice");
            var rs = pds.GetAdminPassword(new GetAdminPasswordRequest { ComputerName = f.Computer, IncludePasswordHistory = true });
            Assert.Equal((f.ComputerDN, f.Computer, "Svct-Current", f.KeyId), (rs.ComputerDN, rs.ComputerName, rs.Password, rs.KeyId));
            // Newest first, each valid until the next one was set; a key the store lacks is told, not thrown.
            Assert.Equal(new[] { "Svct-Current", "Svct-Older", "ERROR: Decryption Key with this ID not found: 999" }, rs.PasswordHistory.Select(h => h.Password));
            Assert.Equal(new[] { rs.ExpirationTime, new DateTime(2025, 3, 1), new DateTime(2025, 2, 1) }, rs.PasswordHistory.Select(h => h.ValidUntil));
            Assert.Contains(f.Events(), l => l.Contains("event=1001 ") && l.Contains(f.Computer) && l.Contains("ADMPWD\\alice"));
        }

        [Fact]
        public void CallerWithoutTheRightIsDenied()
        {
            PdsFixture.As("dave");
            Assert.Equal(IssueType.AccessDenied, PdsFixture.Fault(() => pds.GetAdminPassword(new GetAdminPasswordRequest { ComputerName = f.Computer })).IssueCode);
            // carol is a reader, but denied on WKS01 herself; bob may reset, but not on WKS02.
            PdsFixture.As("carol");
            Assert.Equal(IssueType.AccessDenied, PdsFixture.Fault(() => pds.GetAdminPassword(new GetAdminPasswordRequest { ComputerName = "WKS01" })).IssueCode);
            PdsFixture.As("bob");
            Assert.Equal(IssueType.AccessDenied, PdsFixture.Fault(() => pds.ResetAdminPassword(new ResetAdminPasswordRequest { ComputerName = "WKS02" })).IssueCode);
            Assert.Equal(IssueType.AccessDenied, PdsFixture.Fault(() => pds.GetManagedAccountPassword(new GetManagedAccountPasswordRequest { AccountName = f.Account })).IssueCode);
        }

        [Fact]
        public void DeletedComputerPasswordIsRead()
        {
            PdsFixture.As("Administrator");
            var rq = new GetPasswordRequest { Type = IdentityType.ComputerLocalAdmin, Identity = "OLDPC01", IsDeleted = true, IncludePasswordHistory = true };
            Assert.Equal(IssueType.ComputerNotFound, PdsFixture.Fault(() => pds.GetAdminPassword(new GetAdminPasswordRequest { ComputerName = "OLDPC01" })).IssueCode);
            // A deleted object inherits no grant; Domain Admins hold all extended rights on it, which count when the settings say so.
            Assert.Equal(IssueType.AccessDenied, PdsFixture.Fault(() => pds.GetPassword(rq)).IssueCode);
            var accessControl = PDS.Config.PDS.Instance.AccessControl;
            accessControl.HonorAllExtendedRightsPermission = true;
            GetPasswordResponse rs;
            try { rs = pds.GetPassword(rq); } finally { accessControl.HonorAllExtendedRightsPermission = false; }
            Assert.Equal("OLDPC01", rs.Name);
            Assert.Contains(",CN=Deleted Objects,", rs.DN);
            Assert.Equal((new DateTime(2025, 1, 1), 1u), (rs.ExpirationTime, rs.KeyId));
            Assert.Single(rs.PasswordHistory);
        }

        [Fact]
        public void ResetSetsExpiration()
        {
            PdsFixture.As("bob");
            var when = new DateTime(2029, 5, 1, 12, 0, 0, DateTimeKind.Utc);
            Assert.Equal(f.ComputerDN, pds.ResetPassword(new ResetPasswordRequest { Type = IdentityType.ComputerLocalAdmin, Identity = f.Computer, WhenEffective = when }).DN);
            Assert.Equal(when, DirectoryUtils.GetRawPasswordComputerInfo(f.ComputerDN, null, false).RawPassword.ValidUntil);
            Assert.Contains(f.Events(), l => l.Contains("event=1002 ") && l.Contains(f.Computer) && l.Contains("ADMPWD\\bob"));
        }

        [Fact]
        public void ManagedAccountPasswordIsReadAndReset()
        {
            PdsFixture.As("alice");
            var rs = pds.GetPassword(new GetPasswordRequest { Type = IdentityType.ManagedDomainAccount, Identity = f.Account, IncludePasswordHistory = true });
            Assert.Equal((f.AccountDN, f.Account, "Acct-Current", f.KeyId), (rs.DN, rs.Name, rs.Password, rs.KeyId));
            Assert.Equal("Acct-Current", Assert.Single(rs.PasswordHistory).Password);

            PdsFixture.As("bob");
            var when = new DateTime(2029, 6, 1, 0, 0, 0, DateTimeKind.Utc);
            Assert.Equal(f.AccountDN, pds.ResetManagedAccountPassword(new ResetManagedAccountPasswordRequest { AccountName = f.Account, WhenEffective = when }).AccountDN);
            PdsFixture.As("alice");
            Assert.Equal(when, pds.GetManagedAccountPassword(new GetManagedAccountPasswordRequest { AccountName = f.Account }).ExpirationTime);
        }

        [Fact]
        public void RequestsThatNameNoSingleObjectOrAnUnknownForestFail()
        {
            PdsFixture.As("alice");
            Assert.Equal(IssueType.ComputerNotFound, PdsFixture.Fault(() => pds.GetAdminPassword(new GetAdminPasswordRequest { ComputerName = "NOSUCHPC" })).IssueCode);
            Assert.Equal(IssueType.AccountNotFound, PdsFixture.Fault(() => pds.GetManagedAccountPassword(new GetManagedAccountPasswordRequest { AccountName = "no-such-acct" })).IssueCode);
            var ambiguous = PdsFixture.Fault(() => pds.ResetAdminPassword(new ResetAdminPasswordRequest { ComputerName = "SHARED01" }));
            Assert.Equal(IssueType.ComputerAmbiguous, ambiguous.IssueCode);
            Assert.Equal(2, ambiguous.AdditionalInfo.Count);
            Assert.Equal(IssueType.ForestNotSupported, PdsFixture.Fault(() => pds.GetAdminPassword(new GetAdminPasswordRequest { ComputerName = f.Computer, ForestDnsName = "other.example" })).IssueCode);
            Assert.Equal(IssueType.UnrecognizedIdentityType, PdsFixture.Fault(() => pds.GetPassword(new GetPasswordRequest { Type = (IdentityType)7, Identity = f.Computer })).IssueCode);
            Assert.Equal(IssueType.UnrecognizedIdentityType, PdsFixture.Fault(() => pds.ResetPassword(new ResetPasswordRequest { Type = (IdentityType)7, Identity = f.Computer })).IssueCode);
        }

        [Fact]
        public void OnlyAdminGeneratesKeysAndReadsForestCredentials()
        {
            var withCredentials = new GetSupportedForestsRequest { isReturnCredentials = true };
            PdsFixture.As("Administrator");
            Assert.True(pds.IsPDSAdmin().IsPDSAdmin);
            Assert.NotNull(pds.GetSupportedForests(withCredentials).Forests);
            var key = pds.GenerateKeyPair(new GenerateKeyPairRequest { KeySize = 2048 }).Key;
            try
            {
                Assert.True(key.ID > f.KeyId);
                Assert.Equal(2048, key.Size);
                Assert.Contains(pds.GetPublicKeys(new GetPublicKeysRequest()).Keys, k => k.ID == key.ID && k.Key == key.Key);
            }
            finally
            {
                File.Delete(PdsFixture.KeyFile(key.ID));
            }
            Assert.Equal(IssueType.CannotGenerateKeyPair, PdsFixture.Fault(() => pds.GenerateKeyPair(new GenerateKeyPairRequest { KeySize = 1000 })).IssueCode);

            PdsFixture.As("alice");
            Assert.False(pds.IsPDSAdmin().IsPDSAdmin);
            Assert.Equal(IssueType.CannotGenerateKeyPair, PdsFixture.Fault(() => pds.GenerateKeyPair(new GenerateKeyPairRequest { KeySize = 2048 })).IssueCode);
            Assert.Throws<UnauthorizedAccessException>(() => pds.GetSupportedForests(withCredentials));
        }

        [Fact]
        public void EnvironmentStatusReportsCountedDomains()
        {
            // The licence worker counts each domain; the status reports the counts and the free limits.
            foreach (var d in DomainMap.Instance.SelectMany(x => x.forestDomains))
            {
                d.CountManagedMachines();
                d.CountManagedUsers();
            }
            var rs = pds.GetEnvironmentStatus(new GetEnvironmentStatusRequest());
            var domain = Assert.Single(rs.domains);
            Assert.Equal("admpwd.test", domain.DomainName);
            Assert.True(domain.ManagedMachinesTotal >= 2);
            Assert.True(domain.ManagedAccounts >= 3);
            Assert.Equal((25u, domain.ManagedAccounts), (rs.LicensedMachines, rs.ManagedAccountsLicenseUsage));
            DomainMap.Instance.Load(new List<string>());
        }

        [Fact]
        public void UserPermissionsListDenyBeforeAllow()
        {
            var rs = pds.GetUserPermissions(new GetUserPermissionsRequest { UserUpn = "carol@admpwd.test", ComputerName = "WKS01" });
            Assert.Equal("ADMPWD\\carol", rs.User);
            Assert.Equal(new[] { "Deny", "Allow" }, rs.Permissions.Select(p => p.AccessType));
            Assert.Equal(new PDS.WindowsIdentity("ADMPWD\\carol").User.Value, rs.Permissions[0].Identity);
        }

        [Fact]
        public void DomainLocalGroupsOfUserWithParenthesesAndCommaInName()
        {
            string people = "OU=People,OU=PDS Test," + PdsFixture.Domain, dn = @"CN=Night\, Ops (2)," + people;
            PdsFixture.Ldap(c =>
            {
                c.Add(new Ldap.LdapEntry(dn, new Ldap.LdapAttributeSet { new Ldap.LdapAttribute("objectClass", "user"), new Ldap.LdapAttribute("sAMAccountName", "night-ops") }));
                c.Modify("CN=PDS-Local-Readers," + people, new Ldap.LdapModification(Ldap.LdapModification.ADD, new Ldap.LdapAttribute("member", dn)));
            });
            try
            {
                // Like dave, a member of the domain local PDS-Local-Readers.
                var domain = DomainMap.Instance.LocalForest.forestDomains[0];
                var groups = domain.GetLocalGroupMembership(new PDS.WindowsIdentity(@"ADMPWD\night-ops"));
                Assert.NotEmpty(groups);
                Assert.Equal(domain.GetLocalGroupMembership(new PDS.WindowsIdentity(@"ADMPWD\dave")), groups);
            }
            finally
            {
                PdsFixture.Ldap(c => c.Delete(dn));
            }
        }

        [ServiceContract(Namespace = "http://schemas.lanvetec.com/services/AdmPwdPDS", Name = "IClientReportingService")]
        public interface IClientReporting
        {
            [OperationContract]
            void ReceiveClientReport(ClientReport rq);
        }

        // Over HTTP, whose transport gives the caller's address (Mono's net.tcp does not).
        [Fact]
        public void ClientReportIsLoggedWithCallerAddress()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/ClientReporting";
            listener.Stop();
            var service = typeof(AdmPwdPds).Assembly.GetType("AdmPwd.PDS.ClientReportingService", true);
            var host = new ServiceHost(service);
            host.AddServiceEndpoint(service.GetInterface("IClientReportingService"), new BasicHttpBinding(), url);
            host.Open();
            try
            {
                var factory = new ChannelFactory<IClientReporting>(new BasicHttpBinding(), url);
                factory.CreateChannel().ReceiveClientReport(new ClientReport { Name = f.Computer, Operation = "PasswordChange", Severity = OperationSeverity.Warning, StatusCode = 5 });
                factory.Close();
            }
            finally
            {
                host.Close();
            }
            Assert.Contains(f.Events(), l => l.Contains("event=1002 level=3 " + f.Computer + " | 127.0.0.1 | PasswordChange | 5"));
        }
    }
}
