/*
 * Exercises Config.PDS directly, without the service. Settings saved to a new temporary file are
 * read back by a second Load, changes that do not fit are expected to throw ArgumentException, and
 * the shipped settings, key store and licence data are checked as the process loads them.
 */
using System;
using System.IO;
using AdmPwd.PDS;
using AdmPwd.PDS.KeyStore;
using Xunit;
using Config = AdmPwd.PDS.Config;

namespace AdmPwd.Tests
{
    public class SettingsTests
    {
        const string Sid1 = "S-1-5-21-1-2-3-1001", Sid2 = "S-1-5-21-1-2-3-1002";

        [Fact]
        public void SavedSettingsReadBackByFreshInstance()
        {
            // A new GUID name gives a path that no other test uses; Load of it starts from
            // settings that the Add calls below fill.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            var pds = Config.PDS.Load(file);
            // The key 3 and the final true come back below as KeyIdSpecified, KeyId 3 and
            // OverrideForestName.
            pds.AddSupportedForest("corp.example", 3, "CORP\\svc", "cipher", true);
            pds.AddSupportedForest("other.example");
            pds.AddSidMapping(Sid1, Sid2, "local admins");
            pds.AddMandatoryGroup(Sid2);
            // No key is given, so KeyId reads back as 0; the history length of 5 comes back with
            // PasswordHistory true.
            pds.AddManagedAccountsContainer("OU=Svc,DC=corp,DC=example", 60, 20, 5, Config.PasswordComplexity.LargeSmallNum, null);
            pds.PDSAdmin.Role = "PDS Admins";
            pds.Dns.Autodiscovery.DomainsToPublish = new[] { new Config.PDSDnsAutodiscoveryDomainToPublish { DnsName = "corp.example" } };
            pds.Save();

            // A second Load of the same file, not the first object, so only what Save wrote is
            // checked.
            var back = Config.PDS.Load(file);
            Assert.Equal(2, back.SupportedForests.Length);
            Assert.True(back.SupportedForests[0].KeyIdSpecified);
            Assert.Equal(3u, back.SupportedForests[0].KeyId);
            Assert.True(back.SupportedForests[0].OverrideForestName);
            Assert.False(back.SupportedForests[1].KeyIdSpecified);
            Assert.Equal(Sid2, back.AccessControl.SidMappings[0].MappedSidString);
            Assert.Equal(Sid2, back.AccessControl.MandatoryGroups[0].SidString);
            var c = back.ManagedAccounts.Containers[0];
            Assert.Equal((60u, 20u, 5u, true, Config.PasswordComplexity.LargeSmallNum, 0u), (c.PasswordAge, c.PasswordLength, c.PasswordHistoryLength, c.PasswordHistory, c.PasswordComplexity, c.KeyId));
            Assert.Equal("PDS Admins", back.PDSAdmin.Role);
            Assert.Equal("corp.example", back.Dns.Autodiscovery.DomainsToPublish[0].DnsName);

            // Setting a forest by name alone drops its credentials; the change is saved at once.
            back.SetSupportedForest("CORP.example");
            // Another fresh Load shows that the change reached the file without a Save call.
            Assert.False(Config.PDS.Load(file).SupportedForests[0].KeyIdSpecified);
            File.Delete(file);
        }

        [Fact]
        public void ChangesThatDoNotFitAreRefused()
        {
            var pds = Config.PDS.Load(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml"));
            pds.AddSidMapping(Sid1, Sid2, null);
            // The mapping added just before is what makes the same primary SID fail here.
            Assert.Throws<ArgumentException>(() => pds.AddSidMapping(Sid1, Sid2, null));
            Assert.Throws<ArgumentException>(() => pds.AddMandatoryGroup("not a SID"));
            // Setting or removing an entry that does not exist throws rather than being ignored.
            Assert.Throws<ArgumentException>(() => pds.SetSupportedForest("missing.example"));
            Assert.Throws<ArgumentException>(() => pds.RemoveManagedAccountsContainer("OU=Missing"));
            // File.Delete does not throw for a file that was never written, so this cleanup works
            // either way.
            File.Delete(pds.FileName);
        }

        [Fact]
        public void ShippedSettingsLoad()
        {
            var pds = PDS.Config.PDSConfigurationManager.Instance.ConfigPDS;
            // The configuration manager hands out the same object as Config.PDS.Instance, so a
            // change made through either one is seen by both.
            Assert.Same(Config.PDS.Instance, pds);
            Assert.Empty(pds.SupportedForests);
            Assert.False(string.IsNullOrEmpty(pds.PDSAdmin.Role));
            Assert.Equal(Config.CryptoType.CryptoAPI, pds.FileSystemKeyStore.CryptoForNewKeys);
            Assert.IsType<FileSystemKeyStore>(KeyStoreProvider.Instance);
            // Key sizes are listed in ascending order.
            Assert.Equal(new[] { 2048, 3072, 4096 }, KeyStoreProvider.Instance.SupportedKeySizes);

            // The licence path holds no licence, so the free limits apply.
            Assert.Equal(LicenseStatus.FileNotFound, LicenseData.Instance.Status);
            Assert.Equal(25u, LicenseData.Instance.Base.LicensedSeats);
            Assert.Equal(LicensedKeyStoreType.Free, LicenseData.Instance.KeyStore.KeyStoreType);
        }
    }
}
