/*
 * Runs ServiceContainer's private worker methods by reflection against a shared directory and DNS
 * server, then checks what they leave in both and in the event log file. The constructor points
 * the process at a fresh event log and a test-only domain to publish, picks a key for containers
 * to use and resets the seeded accounts. Dispose undoes each of these, so every test starts from
 * the same settings and directory. Each test sets the containers it needs on the shared settings
 * object, runs one worker through Run, then reads the events by line and the directory through
 * DirectoryUtils.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.Protocols;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using AdmPwd.PDS;
using AdmPwd.PDS.KeyStore;
using AdmPwd.Types;
using AdmPwd.Utils;
using Xunit;
using Config = AdmPwd.PDS.Config;

namespace AdmPwd.Tests
{
    // ServiceContainer's three workers, each loop body run once: its stop handle is set first, so the
    // loop ends at its first wait. Against the seeded OU=Worker Tests (tools/samba-seed.py), reset
    // here before each test; events are read from a file of this test's own.
    public class WorkerTests : IDisposable
    {
        const string Tests = "OU=Worker Tests,OU=PDS Test,DC=admpwd,DC=test";
        /// <summary>
        /// Three sibling OUs, one per case: an account whose password rotates, a container without
        /// history, and an account whose password has not expired.
        /// </summary>
        const string Rotate = "OU=Rotate," + Tests, NoHistory = "OU=No History," + Tests, NothingExpired = "OU=Nothing Expired," + Tests;
        /// <summary>
        /// The record that registration publishes for the test domain set in the constructor;
        /// SrvAnswers asks the DNS server how many answers it gives for it.
        /// </summary>
        const string Record = "_admPwd._tcp.wrk-test.admpwd.test";
        /// <summary>
        /// Reaches private members of both kinds, such as the static pdsHost and the per-instance
        /// stopRequestedHandle.
        /// </summary>
        static readonly BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        readonly Config.PDS settings = Config.PDS.Instance;
        readonly Config.PDSManagedAccountsContainer[] containers;
        readonly Config.PDSDnsAutodiscoveryDomainToPublish[] domains;
        readonly bool unregister;
        /// <summary>
        /// The previous value of the variable is kept so that Dispose can put it back; setting it
        /// to null there removes the variable if it was unset.
        /// </summary>
        readonly string eventLog = Path.GetTempFileName(), eventLogBefore = Environment.GetEnvironmentVariable("ADMPWD_EVENT_LOG");
        /// <summary>
        /// The key id the test containers encrypt with, checked against what the worker stores.
        /// </summary>
        readonly uint key;

        public WorkerTests()
        {
            containers = settings.ManagedAccounts.Containers;
            domains = settings.Dns.Autodiscovery.DomainsToPublish;
            unregister = settings.Dns.Autodiscovery.UnregisterOnShutdown;
            // Only the test domain is published, so registration touches only the wrk-test name.
            settings.Dns.Autodiscovery.DomainsToPublish = new[] { new Config.PDSDnsAutodiscoveryDomainToPublish { DnsName = "wrk-test.admpwd.test" } };
            // pdsHost is static, hence the null target; a host for AdmPwdPds is in place before
            // any worker runs.
            typeof(ServiceContainer).GetField("pdsHost", Private).SetValue(null, new ServiceHost(typeof(AdmPwdPds), new Uri("net.tcp://localhost:61384/")));
            // From here the service writes its events to this test's temporary file.
            Environment.SetEnvironmentVariable("ADMPWD_EVENT_LOG", eventLog);
            var keys = KeyStoreProvider.Instance.GetPublicKeys();
            // Reuses the last listed public key when any exist, and generates a 2048-bit pair only
            // when the store has none.
            key = keys.Count > 0 ? keys.Last().ID : KeyStoreProvider.Instance.GenerateKeyPair(2048);
            ResetDirectory();
        }

        public void Dispose()
        {
            settings.ManagedAccounts.Containers = containers;
            settings.Dns.Autodiscovery.DomainsToPublish = domains;
            settings.Dns.Autodiscovery.UnregisterOnShutdown = unregister;
            typeof(ServiceContainer).GetField("pdsHost", Private).SetValue(null, null);
            Environment.SetEnvironmentVariable("ADMPWD_EVENT_LOG", eventLogBefore);
            File.Delete(eventLog);
            ResetDirectory();
        }

        /// <summary>
        /// Builds one history entry whose stored value is "old" followed by the month; the months
        /// order the four entries, with Old(4) the latest.
        /// </summary>
        static string Old(int month) => RawPasswordHistoryInfo.Format(new DateTime(2024, month, 1), 1, "old" + month);

        static void ResetDirectory()
        {
            // A fixed past time as a file-time string, so both accounts below count as expired
            // whenever the test runs.
            string expired = new DateTime(2020, 1, 1).ToFileTimeUtc().ToString();
            using (var conn = DirectoryUtils.GetLdapConnection(null, ConnectionType.LDAP))
            {
                foreach (var (dn, history) in new[] { ("CN=wrk-rotate," + Rotate, new object[] { Old(1), Old(2), Old(3), Old(4) }), ("CN=wrk-nohist," + NoHistory, new object[0]) })
                {
                    // A Replace with no values removes the attribute, so the password is cleared;
                    // the empty array clears the history of wrk-nohist in the same way.
                    conn.SendRequest(new ModifyRequest(dn, DirectoryAttributeOperation.Replace, Constants.TimestampAttributeName, expired));
                    conn.SendRequest(new ModifyRequest(dn, DirectoryAttributeOperation.Replace, Constants.PasswordAttributeName));
                    conn.SendRequest(new ModifyRequest(dn, DirectoryAttributeOperation.Replace, Constants.PasswordHistoryAttributeName, history));
                }
                // These two get a known stored value that tests compare as text, never decrypting
                // it.
                conn.SendRequest(new ModifyRequest("CN=wrk-fresh," + NothingExpired, DirectoryAttributeOperation.Replace, Constants.PasswordAttributeName, "1:" + Cipher("wrk-fresh current")));
                conn.SendRequest(new ModifyRequest("CN=WRK-PC01," + Tests, DirectoryAttributeOperation.Replace, Constants.PasswordAttributeName, "1:" + Cipher("WRK-PC01 current")));
            }
        }

        /// <summary>
        /// Only Base64 of the UTF-8 text, not encryption; it gives fixed, recognisable stored
        /// values.
        /// </summary>
        static string Cipher(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text));

        /// <summary>
        /// Returns a container whose private stop handle is already signalled, so a worker run on
        /// it returns after one pass instead of blocking.
        /// </summary>
        static ServiceContainer Stopped()
        {
            var svc = new ServiceContainer();
            ((EventWaitHandle)typeof(ServiceContainer).GetField("stopRequestedHandle", Private).GetValue(svc)).Set();
            return svc;
        }

        /// <summary>
        /// Invokes a private method with no parameters by name; an exception thrown inside reaches
        /// the test wrapped in a TargetInvocationException.
        /// </summary>
        static void Run(ServiceContainer svc, string step) => typeof(ServiceContainer).GetMethod(step, Private).Invoke(svc, null);

        // Event lines without their time.
        string[] Events() => File.ReadAllLines(eventLog).Select(l => l.Substring(20)).ToArray();

        /// <summary>
        /// History is on only for a non-zero length; age 60 shows up in the first test as a
        /// ValidUntil about 60 minutes ahead.
        /// </summary>
        Config.PDSManagedAccountsContainer Container(string dn, uint historyLength) => new Config.PDSManagedAccountsContainer
        {
            DistinguishedName = dn, PasswordAge = 60, PasswordLength = 14, KeyId = key, PasswordHistory = historyLength > 0, PasswordHistoryLength = historyLength
        };

        [Fact]
        public void ExpiredManagedAccountGetsNewPasswordEncryptedWithContainersKeyAndHistoryCleaned()
        {
            settings.ManagedAccounts.Containers = new[] { Container(Rotate, 1) };
            Run(Stopped(), "PasswordManagementWorker");

            string dn = "CN=wrk-rotate," + Rotate;
            var info = DirectoryUtils.GetRawPasswordAccountInfo(dn, null, true);
            // The new password is stored under the container's key and decrypts with it.
            Assert.Equal(key, info.RawPassword.KeyId);
            string password = KeyStoreProvider.Instance.Decrypt(key, info.RawPassword.RawPassword);
            Assert.Equal(14, password.Length);
            // Each pattern must match at least once: an upper-case letter, a lower-case letter, a
            // digit and a character that is none of these.
            Assert.All(new[] { "[A-Z]", "[a-z]", "[0-9]", "[^A-Za-z0-9]" }, c => Assert.True(Regex.IsMatch(password, c), c));
            // PasswordAge 60 gives a ValidUntil one hour ahead, with five minutes either way
            // allowed for run time.
            Assert.InRange(info.RawPassword.ValidUntil, DateTime.UtcNow.AddMinutes(55), DateTime.UtcNow.AddMinutes(65));
            // History length 1 keeps the new entry and the one before it.
            Assert.Equal(new[] { info.RawPassword.RawPassword, "old4" }, info.RawPasswordHistory.Select(h => h.RawPassword));
            // Exactly two events: one for the new password and one naming the account with a
            // trailing field of 2.
            Assert.Equal(new[] { "event=3000 level=4 " + dn, "event=3002 level=4 " + dn + " | 2" }, Events());
            // wrk-valid in the same OU was not reset to expired and keeps its stored value.
            Assert.Equal(Cipher("wrk-valid current"), DirectoryUtils.GetRawPasswordAccountInfo("CN=wrk-valid," + Rotate, null, false).RawPassword.RawPassword);

            // The account itself now signs in with it.
            using (var conn = new LdapConnection(new LdapDirectoryIdentifier(null, 389), new NetworkCredential("wrk-rotate", password, "ADMPWD")))
                Assert.Single(((SearchResponse)conn.SendRequest(new SearchRequest(dn, "(objectClass=*)", SearchScope.Base, "1.1"))).Entries);
        }

        [Fact]
        public void FailingContainerIsLoggedOthersGoOnHistoryOnlyWhenKeptNothingExpiredUntouched()
        {
            // The container for a missing OU comes first, so the other two are rotated only if its
            // failure does not end the pass.
            settings.ManagedAccounts.Containers = new[] { Container("OU=Missing," + Tests, 1), Container(NoHistory, 0), Container(NothingExpired, 1) };
            Run(Stopped(), "PasswordManagementWorker");

            var events = Events();
            // A level-2 event for the missing container comes first; the rest of that line is not
            // checked.
            Assert.StartsWith("event=3201 level=2 ", events[0]);
            // Only wrk-nohist is rotated; wrk-fresh in Nothing Expired gives no event.
            Assert.Equal(new[] { "event=3000 level=4 CN=wrk-nohist," + NoHistory }, events.Skip(1));
            var info = DirectoryUtils.GetRawPasswordAccountInfo("CN=wrk-nohist," + NoHistory, null, true);
            Assert.Equal(key, info.RawPassword.KeyId);
            // With history length 0 no entry is kept, not even the new password.
            Assert.Empty(info.RawPasswordHistory);
            Assert.Equal(Cipher("wrk-fresh current"), DirectoryUtils.GetRawPasswordAccountInfo("CN=wrk-fresh," + NothingExpired, null, false).RawPassword.RawPassword);
        }

        (int machines, int users) CountedUsage()
        {
            // Emptying the log first leaves exactly the one line from this pass, which Single
            // requires.
            File.WriteAllText(eventLog, "");
            Run(Stopped(), "RefreshLicenseUsage");
            // The line gives the domain, then the machine count, then the managed account count,
            // separated by pipes; the two numbers are returned in that order.
            var m = Regex.Match(Events().Single(), @"^event=2002 level=4 admpwd\.test \| (\d+) \| (\d+)$");
            Assert.True(m.Success, Events().Single());
            return (int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value));
        }

        [Fact]
        public void LicenceUsageIsCountedInTheDirectoryAndFreeLimitsApplyWithoutLicenceFile()
        {
            DomainMap.Instance.Load(new List<string>());
            string pc = "CN=WRK-PC01," + Tests;
            using (var conn = DirectoryUtils.GetLdapConnection(null, ConnectionType.LDAP))
            {
                // A computer counts while its password was set within 60 days.
                var pwd = new DirectoryAttributeModification { Name = "unicodePwd", Operation = DirectoryAttributeOperation.Replace };
                // unicodePwd takes the new password in double quotes, encoded as UTF-16; a new
                // GUID makes the password differ on every run.
                pwd.Add(Encoding.Unicode.GetBytes("\"Wrk-Pc01-" + Guid.NewGuid() + "\""));
                conn.SendRequest(new ModifyRequest(pc, pwd));
                var before = CountedUsage();
                // Clearing the password attribute on the computer and on wrk-fresh takes each out
                // of its count, so both numbers drop by exactly one.
                conn.SendRequest(new ModifyRequest(pc, DirectoryAttributeOperation.Replace, Constants.PasswordAttributeName));
                conn.SendRequest(new ModifyRequest("CN=wrk-fresh," + NothingExpired, DirectoryAttributeOperation.Replace, Constants.PasswordAttributeName));
                Assert.Equal((before.machines - 1, before.users - 1), CountedUsage());
            }

            // Re-reading the licence still finds no file, so the free limits of 25 machines and 1
            // managed account hold.
            LicenseData.Instance.Refresh();
            Assert.Equal((LicenseStatus.FileNotFound, 25u, 1u), (LicenseData.Instance.Status, LicenseData.Instance.Base.LicensedSeats, LicenseData.Instance.ManagedAccounts.LicensedAccounts));
        }

        [Fact]
        public void DomainThatCannotBeCountedIsLoggedAndOthersStillCounted()
        {
            DomainMap.Instance.Load(new List<string>());
            var domains = DomainMap.Instance.LocalForest.forestDomains;
            // A domain that does not exist goes in front of the real one in the shared local
            // forest list; the finally removes it even if the worker throws, because the list
            // outlives this test.
            domains.Insert(0, new DomainInfo { DnsName = "gone.admpwd.test", dn = "DC=gone,DC=admpwd,DC=test" });
            try { Run(Stopped(), "RefreshLicenseUsage"); }
            finally { domains.RemoveAt(0); }

            var events = Events();
            // The failure is logged at level 2 and the real domain is still counted after it, in
            // list order.
            Assert.StartsWith("event=2206 level=2 gone.admpwd.test | ", events[0]);
            Assert.StartsWith("event=2002 level=4 admpwd.test | ", events[1]);
        }

        // Answers Samba's DNS gives for the SRV name.
        static int SrvAnswers(string name)
        {
            // Fixed leading bytes; each label of the name then follows as its length and its ASCII
            // bytes, so wrk-test adds 8 followed by its eight letters.
            var query = new List<byte> { 0, 1, 1, 0, 0, 1, 0, 0, 0, 0, 0, 0 };
            foreach (var label in name.Split('.'))
                query.AddRange(new[] { (byte)label.Length }.Concat(Encoding.ASCII.GetBytes(label)));
            query.AddRange(new byte[] { 0, 0, 33, 0, 1 });
            using (var udp = new UdpClient(Environment.GetEnvironmentVariable("ADMPWD_DNS_SERVER"), 53))
            {
                // A missing reply throws after five seconds instead of blocking the test.
                udp.Client.ReceiveTimeout = 5000;
                udp.Send(query.ToArray(), query.Count);
                IPEndPoint from = null;
                byte[] answer = udp.Receive(ref from);
                // Bytes 6 and 7 of the reply read as one big-endian number: 0 and 1 give 1, and 1
                // and 0 would give 256.
                return answer[6] << 8 | answer[7];
            }
        }

        [Fact]
        public void SrvRecordIsPublishedEveryIntervalAndWithdrawnAtStop()
        {
            var svc = new ServiceContainer();
            // This instance's interval is set directly to one second, so passes repeat quickly.
            typeof(ServiceContainer).GetField("RegistrationInterval", Private).SetValue(svc, TimeSpan.FromSeconds(1));
            // No stop handle is set on this instance, so the registration loop keeps running on
            // its own thread until OnStop.
            var worker = new Thread(() => Run(svc, "RegisterAutodiscoveryRecord"));
            worker.Start();
            // Polls up to 50 times at 100 ms each, five seconds in all, for two registration
            // events.
            for (int i = 0; i < 50 && Events().Count(e => e.StartsWith("event=102 ")) < 2; i++)
                Thread.Sleep(100);
            Assert.Equal(2, Events().Count(e => e == "event=102 level=4 " + Record));
            // The first line names the published domain, this computer and the port, followed by
            // text that is not checked.
            Assert.StartsWith("event=104 level=4 wrk-test.admpwd.test | " + Environment.GetEnvironmentVariable("ADMPWD_COMPUTER_NAME") + " | 61384 | ", Events()[0]);
            Assert.Equal(1, SrvAnswers(Record));

            // OnStop ends the loop and withdraws the record, as the zero answers show; a Join that
            // is still waiting after five seconds fails the test.
            Run(svc, "OnStop");
            Assert.True(worker.Join(5000));
            Assert.Equal(0, SrvAnswers(Record));
            // The last two lines are the withdrawal event for the name, then one with nothing
            // after the level.
            Assert.Equal(new[] { "event=103 level=4 " + Record, "event=101 level=4 " }, Events().Skip(Events().Length - 2));
        }

        // Started again after a stop, the registration worker goes on once an interval. The test
        // process has no endpoints configured, so the PDS host does not open and each pass fails
        // on its missing base address (event 208). Each start's licence worker ends at its first
        // pass, half a minute after it starts; the test waits for them.
        [Fact]
        public void StartAfterStopRunsTheWorkersAgain()
        {
            var autodiscovery = settings.Dns.Autodiscovery;
            // The interval and the current directory are saved so that the finally can put both
            // back for later tests.
            int interval = autodiscovery.RegistrationInterval;
            string directory = Directory.GetCurrentDirectory();
            autodiscovery.RegistrationInterval = 1;
            // No containers, so the password worker has nothing to rotate during the passes.
            settings.ManagedAccounts.Containers = new Config.PDSManagedAccountsContainer[0];
            var svc = new ServiceContainer();
            var licence = new List<Thread>();
            // Read after each Start so that every start's licence thread is kept for the join at
            // the end.
            Func<Thread> licenceThread = () => (Thread)typeof(ServiceContainer).GetField("LicenseValidationThread", Private).GetValue(svc);
            try
            {
                svc.Start(null);
                licence.Add(licenceThread());
                Run(svc, "OnStop");
                // Emptying the log makes the events counted below come from the second start only.
                File.WriteAllText(eventLog, "");
                svc.Start(null);
                licence.Add(licenceThread());
                // With a one-second interval, 3.5 seconds leaves room for at least two passes.
                Thread.Sleep(3500);
                Assert.True(Events().Count(e => e.StartsWith("event=208 ")) >= 2, string.Join("\n", Events()));
            }
            finally
            {
                Run(svc, "OnStop");
                // Joins without a timeout, so the test lasts until every licence thread has
                // finished.
                licence.ForEach(t => t.Join());
                autodiscovery.RegistrationInterval = interval;
                Directory.SetCurrentDirectory(directory);
            }
        }

        [Fact]
        public void StopLeavesTheRecordWhenNotToUnregister()
        {
            // With this off, OnStop is expected to leave the published record in DNS.
            settings.Dns.Autodiscovery.UnregisterOnShutdown = false;
            var svc = Stopped();
            // One registration pass on a stopped container publishes the record once.
            Run(svc, "RegisterAutodiscoveryRecord");
            Run(svc, "OnStop");
            Assert.Equal(1, SrvAnswers(Record));

            // A fresh host goes into pdsHost before the direct unregister call, and the record is
            // withdrawn so that it does not outlive this test.
            typeof(ServiceContainer).GetField("pdsHost", Private).SetValue(null, new ServiceHost(typeof(AdmPwdPds), new Uri("net.tcp://localhost:61384/")));
            Run(svc, "UnregisterAutodiscoveryRecord");
            Assert.Equal(0, SrvAnswers(Record));
        }
    }
}
