/*
 * Integration tests that drive DirectoryUtils against a live test domain. They find computers,
 * deleted computers and managed accounts by name, read stored passwords with their history, and
 * write expiry, passwords, history trims and security descriptors. Every distinguished name is
 * built from the three constants below, so the seeded OU layout must match them. Read-only tests
 * depend on seeded objects alone. Writing tests touch only the scratch objects, and the security
 * test puts back the DACL it changed.
 */
using System;
using System.DirectoryServices;
using System.DirectoryServices.Protocols;
using System.Linq;
using System.Net;
using System.Security.AccessControl;
using System.Security.Principal;
using AdmPwd.PS.Cmdlets;
using AdmPwd.Types;
using AdmPwd.Utils;
using Xunit;

namespace AdmPwd.Tests
{
    // Against the Samba AD DC of tools/samba-dc.sh and its seed (tools/samba-seed.py).
    // Tests that write use SCRATCH01, SCRATCH02 and svc-scratch only.
    public class DirectoryUtilsTests
    {
        const string Domain = "DC=admpwd,DC=test";
        const string Workstations = "OU=Workstations,OU=PDS Test," + Domain;
        /// <summary>
        /// Managed accounts sit in their own OU, apart from computers, and
        /// GetExpiredManagedAccounts is scoped to this one below.
        /// </summary>
        const string Accounts = "OU=Managed Accounts,OU=PDS Test," + Domain;

        /// <summary>
        /// Base64 of the UTF-8 bytes. Expected raw password values are built with this so they
        /// match the form the seeded attributes hold.
        /// </summary>
        static string Cipher(string text) => Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text));

        [Fact]
        public void ReadsStoredPasswordOfSeededComputer()
        {
            // Assert.Single checks that exactly one DN matched and returns it for the calls that
            // follow.
            var dn = Assert.Single(DirectoryUtils.GetComputerDN(null, "WKS01"));
            Assert.Equal("CN=WKS01," + Workstations, dn);

            // The third argument set to true asks for history; the call at the end of this test
            // passes false and gets an empty history.
            var info = DirectoryUtils.GetRawPasswordComputerInfo(dn, null, true);
            Assert.Equal("WKS01", info.ComputerName);
            Assert.Equal(1u, info.RawPassword.KeyId);
            Assert.True(info.RawPassword.IsPasswordEncrypted);
            Assert.Equal(Cipher("WKS01 current"), info.RawPassword.RawPassword);
            Assert.Equal(new DateTime(2030, 1, 1, 0, 0, 0, DateTimeKind.Utc), info.RawPassword.ValidUntil);
            // History comes back newest first, so its first entry repeats the current password.
            Assert.Equal(new[] { "WKS01 current", "WKS01 older", "WKS01 oldest" }.Select(Cipher), info.RawPasswordHistory.Select(h => h.RawPassword));
            // DateTime equality ignores Kind, so this unspecified-kind value matches whatever kind
            // the parsed timestamp carries.
            Assert.Equal(new DateTime(2024, 6, 1), info.RawPasswordHistory[0].ValidSince);

            Assert.Empty(DirectoryUtils.GetRawPasswordComputerInfo(dn, null, false).RawPasswordHistory);
            // A computer with no stored password still yields an info object rather than an
            // exception: null raw value, not encrypted, and ValidUntil at DateTime.MinValue.
            var none = DirectoryUtils.GetRawPasswordComputerInfo("CN=WKS02," + Workstations, null, true);
            Assert.Null(none.RawPassword.RawPassword);
            Assert.False(none.RawPassword.IsPasswordEncrypted);
            Assert.Equal(DateTime.MinValue, none.RawPassword.ValidUntil);
        }

        [Fact]
        public void ComputerNameFindsNoneOrSeveral()
        {
            // An unknown name yields an empty result, not an exception.
            Assert.Empty(DirectoryUtils.GetComputerDN(null, "NOSUCHPC"));
            // Two computers share this name in different OUs and both are returned. Their order is
            // not fixed, so the result is sorted before comparing. The domain is named explicitly
            // here instead of null.
            Assert.Equal(new[] { "CN=SHARED01,OU=Servers,OU=PDS Test," + Domain, "CN=SHARED01," + Workstations },
                DirectoryUtils.GetComputerDN("admpwd.test", "SHARED01").OrderBy(d => d));
        }

        [Fact]
        public void DeletedComputerIsFoundOnlyAmongDeletedAndKeepsItsPassword()
        {
            // Live and deleted searches are disjoint: the deleted computer is not found among live
            // objects, and a live one is not found among deleted ones.
            Assert.Empty(DirectoryUtils.GetComputerDN(null, "OLDPC01"));
            Assert.Empty(DirectoryUtils.GetDeletedComputerDN(null, "WKS01"));
            var dn = Assert.Single(DirectoryUtils.GetDeletedComputerDN(null, "OLDPC01"));
            // Only the container suffix is checked, not the deleted object's RDN.
            Assert.EndsWith(",CN=Deleted Objects," + Domain, dn);

            // The password attributes survive deletion and are read directly from the deleted
            // object's DN.
            var info = DirectoryUtils.GetRawPasswordComputerInfo(dn, null, true);
            Assert.Equal("OLDPC01", info.ComputerName);
            Assert.Equal(Cipher("OLDPC01 last"), info.RawPassword.RawPassword);
            Assert.Single(info.RawPasswordHistory);
        }

        [Fact]
        public void ReadsStoredPasswordOfManagedAccount()
        {
            var dn = Assert.Single(DirectoryUtils.GetAccountDN(null, "svc-app2"));
            var info = DirectoryUtils.GetRawPasswordAccountInfo(dn, null, true);
            Assert.Equal("svc-app2", info.AccountName);
            Assert.Equal(Cipher("svc-app2 current"), info.RawPassword.RawPassword);
            Assert.Equal(2, info.RawPasswordHistory.Count);
            // The account search does not match a computer's account name with its trailing $.
            Assert.Empty(DirectoryUtils.GetAccountDN(null, "WKS01$"));
        }

        [Fact]
        public void ExpiredManagedAccountsAreThoseExpiredOrNeverSet()
        {
            // svc-app1 and svc-app3 must be listed, while svc-app2, whose stored password is read
            // as current in the test above, must not be.
            var expired = DirectoryUtils.GetExpiredManagedAccounts(Accounts, "admpwd.test");
            Assert.Contains("CN=svc-app1," + Accounts, expired);
            Assert.Contains("CN=svc-app3," + Accounts, expired);
            Assert.DoesNotContain("CN=svc-app2," + Accounts, expired);
        }

        [Fact]
        public void ResetPasswordSetsExpiration()
        {
            // Exact equality with a full-precision UtcNow value holds only if the expiry
            // round-trips without rounding. The timestamp attribute is written as a file time
            // elsewhere in these tests, and its 100 ns unit matches DateTime ticks.
            var when = DateTime.UtcNow.AddDays(3);
            DirectoryUtils.ResetPassword("CN=SCRATCH01," + Workstations, null, when);
            Assert.Equal(when, DirectoryUtils.GetRawPasswordComputerInfo("CN=SCRATCH01," + Workstations, null, false).RawPassword.ValidUntil);
        }

        [Fact]
        public void SetManagedAccountPasswordSetsAccountPasswordStoredCopyAndHistory()
        {
            var dn = "CN=svc-scratch," + Accounts;
            // A fresh GUID per run keeps each new password different from every earlier one, so a
            // stale value cannot pass the checks.
            var password = "Scratch-" + Guid.NewGuid().ToString("N");
            var encrypted = Cipher(password);
            var until = DateTime.UtcNow.AddDays(1);
            // Key id 5 and the encrypted copy are expected back verbatim from the stored
            // attributes.
            DirectoryUtils.SetManagedAccountPassword(dn, 5, password, encrypted, null, until, true);

            var info = DirectoryUtils.GetRawPasswordAccountInfo(dn, null, true);
            Assert.Equal(5u, info.RawPassword.KeyId);
            Assert.Equal(encrypted, info.RawPassword.RawPassword);
            Assert.Equal(until, info.RawPassword.ValidUntil);
            Assert.Equal(encrypted, info.RawPasswordHistory[0].RawPassword);
            // ValidSince is stamped at write time, so it is only checked to be within five minutes
            // of now.
            Assert.True(DateTime.UtcNow - info.RawPasswordHistory[0].ValidSince < TimeSpan.FromMinutes(5));

            // The account itself now signs in with the new password.
            using (var conn = new LdapConnection(new LdapDirectoryIdentifier(null, 389), new NetworkCredential("svc-scratch", password, "ADMPWD")))
                Assert.Single(((SearchResponse)conn.SendRequest(new SearchRequest(dn, "(objectClass=*)", System.DirectoryServices.Protocols.SearchScope.Base, "1.1"))).Entries);
        }

        [Fact]
        public void CleanPasswordHistoryKeepsNewestAndCutsOld()
        {
            var dn = "CN=SCRATCH02," + Workstations;
            // Six history entries dated month 1 to 6 (p1 oldest, p6 newest), all under key id 1.
            var history = Enumerable.Range(1, 6).Select(m => RawPasswordHistoryInfo.Format(new DateTime(2024, m, 1), 1, "p" + m)).ToArray();
            // The history is written with a raw LDAP replace, bypassing DirectoryUtils, so the
            // test controls its exact contents.
            using (var conn = DirectoryUtils.GetLdapConnection(null, ConnectionType.LDAP))
                conn.SendRequest(new ModifyRequest(dn, DirectoryAttributeOperation.Replace, Constants.PasswordHistoryAttributeName, history));

            // The current password and the last two before it stay.
            var status = DirectoryUtils.CleanPasswordHistory(dn, null, 2);
            Assert.Equal("SCRATCH02", status.Name);
            // With six entries and a keep count of 2, the newest (p6, taken as current) plus the
            // two before it stay: 3 preserved, 3 removed.
            Assert.Equal(3u, status.PasswordsPreserved);
            Assert.Equal(3u, status.PasswordsRemoved);
            Assert.Equal(new[] { "p6", "p5", "p4" }, DirectoryUtils.GetRawPasswordComputerInfo(dn, null, true).RawPasswordHistory.Select(h => h.RawPassword));

            // With a null count and a cutoff date instead, p6 and p5 (dated after the cutoff) stay
            // and p4 (dated before it) is cut, leaving 2.
            status = DirectoryUtils.CleanPasswordHistory(dn, null, null, new DateTime(2024, 4, 15));
            Assert.Equal(2u, status.PasswordsPreserved);
            Assert.Equal(new[] { "p6", "p5" }, DirectoryUtils.GetRawPasswordComputerInfo(dn, null, true).RawPasswordHistory.Select(h => h.RawPassword));
        }

        [Fact]
        public void PagedSearchReturnsEveryPage()
        {
            var all = DirectoryUtils.Search("(objectClass=computer)", "OU=PDS Test," + Domain, null);
            // More than six computers are needed so that a page size of 2 spans several pages.
            Assert.True(all.Count > 6);
            // Paging with page size 2 must return the same set as the default search; order is not
            // guaranteed, so both are sorted.
            Assert.Equal(all.OrderBy(d => d), DirectoryUtils.Search("(objectClass=computer)", "OU=PDS Test," + Domain, null, ConnectionType.LDAP, 2).OrderBy(d => d));
        }

        [Fact]
        public void ObjectTypesOusAndSchemaGuids()
        {
            Assert.Equal(Domain, DirectoryUtils.GetDomainDN("admpwd.test"));
            Assert.True(DirectoryUtils.IsComputerObject("CN=WKS01," + Workstations));
            Assert.False(DirectoryUtils.IsUserObject("CN=WKS01," + Workstations));
            Assert.True(DirectoryUtils.IsUserObject("CN=svc-app2," + Accounts));
            // GetOU looks up by OU name and must find exactly one match.
            Assert.Equal("Workstations", Assert.Single(DirectoryUtils.GetOU("Workstations", null)).Name);

            var forest = ForestInfo.GetForest(null);
            Assert.Equal(Domain, forest.RootDomainNamingContext);
            // Lowercased because the host name's case is not fixed.
            Assert.Equal("dc1.admpwd.test", forest.SchemaNamingMaster.ToLowerInvariant());
            using (var conn = DirectoryUtils.GetLdapConnection(null, ConnectionType.LDAP))
            {
                Assert.Equal(Guid.Parse(Constants.ComputerSchemaGuid), DirectoryUtils.GetSchemaGuid(conn, forest.SchemaNamingContext, "Computer", SchemaObjectType.Class));
                Assert.NotEqual(Guid.Empty, DirectoryUtils.GetSchemaGuid(conn, forest.SchemaNamingContext, "PDS-Managed-Password", SchemaObjectType.Attribute));
                // An unknown schema name throws rather than returning Guid.Empty.
                Assert.Throws<DirectoryOperationException>(() => DirectoryUtils.GetSchemaGuid(conn, forest.SchemaNamingContext, "No-Such-Attribute", SchemaObjectType.Attribute));
            }
        }

        [Fact]
        public void ObjectSecurityIsReadAndWritten()
        {
            // One connection serves every read and write in this test.
            using (var conn = DirectoryUtils.GetLdapConnection(null, ConnectionType.LDAP))
            {
                // Seeded on WKS02: PDS-Local-Readers may read, PDS-Resetters may not reset; readers' grant inherited.
                var rules = DirectoryUtils.GetObjectSecurity(conn, "CN=WKS02," + Workstations, System.DirectoryServices.Protocols.SecurityMasks.Dacl)
                    .GetAccessRules(true, true, typeof(SecurityIdentifier)).Cast<ActiveDirectoryAccessRule>().ToList();
                var read = Guid.Parse(Constants.ReadPasswordPermissionID);
                var reset = Guid.Parse(Constants.ResetPasswordPermissionID);
                // The explicit and the inherited grant are both present, which needs
                // GetAccessRules to include inherited rules (second argument true).
                Assert.Contains(rules, r => r.ObjectType == read && !r.IsInherited && r.AccessControlType == AccessControlType.Allow);
                Assert.Contains(rules, r => r.ObjectType == read && r.IsInherited && r.AccessControlType == AccessControlType.Allow);
                // The deny must carry the ExtendedRight bit; other bits in the mask are not
                // checked.
                Assert.Contains(rules, r => r.ObjectType == reset && r.AccessControlType == AccessControlType.Deny
                                            && (r.ActiveDirectoryRights & ActiveDirectoryRights.ExtendedRight) == ActiveDirectoryRights.ExtendedRight);

                var dn = "CN=SCRATCH01," + Workstations;
                // Kept so the scratch object's DACL can be restored at the end.
                var original = DirectoryUtils.GetObjectSecurity(conn, dn, System.DirectoryServices.Protocols.SecurityMasks.Dacl);
                var marker = Guid.NewGuid();
                // Editing through RawSecurityDescriptor inserts the ACE at position 0 exactly,
                // with no canonical reordering.
                var raw = new RawSecurityDescriptor(original.GetSecurityDescriptorBinaryForm(), 0);
                // An object ACE whose object type is a fresh marker GUID, so it can be found
                // without ambiguity after the write.
                raw.DiscretionaryAcl.InsertAce(0, new ObjectAce(AceFlags.None, AceQualifier.AccessAllowed, 0x100, new SecurityIdentifier("S-1-5-11"),
                    ObjectAceFlags.ObjectAceTypePresent, marker, Guid.Empty, false, null));
                // Serialized back into an ActiveDirectorySecurity, the type SetObjectSecurity
                // takes.
                var bytes = new byte[raw.BinaryLength];
                raw.GetBinaryForm(bytes, 0);
                var changed = new ActiveDirectorySecurity();
                changed.SetSecurityDescriptorBinaryForm(bytes);

                DirectoryUtils.SetObjectSecurity(conn, dn, changed, System.DirectoryServices.Protocols.SecurityMasks.Dacl);
                // Only explicit rules are listed (inherited false), since the marker is an
                // explicit ACE.
                Assert.Contains(DirectoryUtils.GetObjectSecurity(conn, dn, System.DirectoryServices.Protocols.SecurityMasks.Dacl)
                    .GetAccessRules(true, false, typeof(SecurityIdentifier)).Cast<ActiveDirectoryAccessRule>(), r => r.ObjectType == marker);
                // Writing back the original DACL must remove the marker, leaving SCRATCH01 as it
                // was before the test.
                DirectoryUtils.SetObjectSecurity(conn, dn, original, System.DirectoryServices.Protocols.SecurityMasks.Dacl);
                Assert.DoesNotContain(DirectoryUtils.GetObjectSecurity(conn, dn, System.DirectoryServices.Protocols.SecurityMasks.Dacl)
                    .GetAccessRules(true, false, typeof(SecurityIdentifier)).Cast<ActiveDirectoryAccessRule>(), r => r.ObjectType == marker);
            }
        }
    }
}
