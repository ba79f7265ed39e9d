// Stand-in for System.Security.Principal.WindowsIdentity: Mono's User and Groups throw
// NotImplementedException, and no Windows logon gives a token here. The account is looked up in
// the directory (ADMPWD_LDAP_SERVER, host[:port], bound as ADMPWD_LDAP_USER/ADMPWD_LDAP_PASSWORD):
// User is its objectSid, Groups its tokenGroups, the SIDs the DC puts in its Kerberos ticket, and
// Name is NETBIOSDOMAIN\sAMAccountName, as Windows gives it. Groups is a list: Mono's
// IdentityReferenceCollection cannot be enumerated or copied (NotImplementedException).
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Principal;
using Novell.Directory.Ldap;

namespace AdmPwd.PDS
{
    public class WindowsIdentity : IDisposable
    {
        // No logon token is held, so there is nothing to release.
        public void Dispose()
        {
        }

        /// <param name="name">DOMAIN\account, account@suffix (UPN) or account.</param>
        public WindowsIdentity(string name)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));
            var conn = Connect();
            var rootDse = conn.Read("", new[] { "defaultNamingContext", "configurationNamingContext" });
            var domainDN = rootDse.getAttribute("defaultNamingContext").StringValue;
            var account = Find(conn, domainDN, name, "objectSid", "sAMAccountName");
            if (account == null)
                throw new SecurityException("No account " + name + " in the directory");

            User = ToSid(account.getAttribute("objectSid").ByteValue);
            Groups = new List<IdentityReference>();
            var tokenGroups = conn.Read(account.DN, new[] { "tokenGroups" }).getAttribute("tokenGroups");
            if (tokenGroups != null)
                foreach (var value in tokenGroups.ByteValueArray)
                    Groups.Add(ToSid(value));

            var partitions = conn.Search("CN=Partitions," + rootDse.getAttribute("configurationNamingContext").StringValue,
                LdapConnection.SCOPE_ONE, "(&(objectClass=crossRef)(nCName=" + Escape(domainDN) + "))",
                new[] { "nETBIOSName" }, false);
            var domain = partitions.hasMore() ? partitions.next().getAttribute("nETBIOSName").StringValue : null;
            Name = domain + "\\" + account.getAttribute("sAMAccountName").StringValue;
        }

        public string Name { get; }

        public SecurityIdentifier User { get; }

        public List<IdentityReference> Groups { get; }

        /// <summary>
        /// The SID of an account or group, or null when the directory holds no such name.
        /// </summary>
        internal static SecurityIdentifier LookupSid(string name)
        {
            var conn = Connect();
            var domainDN = conn.Read("", new[] { "defaultNamingContext" }).getAttribute("defaultNamingContext").StringValue;
            var account = Find(conn, domainDN, name, "objectSid");
            return account == null ? null : ToSid(account.getAttribute("objectSid").ByteValue);
        }

        // One connection, kept: Novell's Disconnect races its reader thread under Mono and can end
        // the process.
        private static LdapConnection shared;

        private static LdapConnection Connect()
        {
            lock (typeof(WindowsIdentity))
            {
                if (shared != null && shared.Connected)
                    return shared;
                var server = (Environment.GetEnvironmentVariable("ADMPWD_LDAP_SERVER") ?? "localhost").Split(':');
                var conn = new LdapConnection();
                conn.Connect(server[0], server.Length > 1 ? int.Parse(server[1]) : LdapConnection.DEFAULT_PORT);
                conn.Bind(LdapConnection.Ldap_V3, Environment.GetEnvironmentVariable("ADMPWD_LDAP_USER"),
                    Environment.GetEnvironmentVariable("ADMPWD_LDAP_PASSWORD"));
                return shared = conn;
            }
        }

        // DOMAIN\account and account go by sAMAccountName; account@suffix by userPrincipalName, or
        // by sAMAccountName as the implicit UPN account@domain.
        private static LdapEntry Find(LdapConnection conn, string domainDN, string name, params string[] attributes)
        {
            var account = name.Substring(name.IndexOf('\\') + 1);
            var at = account.IndexOf('@');
            var filter = at < 0 ? "(sAMAccountName=" + Escape(account) + ")"
                : "(|(userPrincipalName=" + Escape(account) + ")(sAMAccountName=" + Escape(account.Substring(0, at)) + "))";
            var results = conn.Search(domainDN, LdapConnection.SCOPE_SUB, filter, attributes, false);
            while (results.hasMore())
            {
                try
                {
                    return results.next();
                }
                catch (LdapReferralException)
                {
                    // A continuation reference to another naming context: not an account here.
                }
            }
            return null;
        }

        // RFC 4515 escaping of a value placed in a filter.
        private static string Escape(string value)
        {
            return value.Replace("\\", "\\5c").Replace("*", "\\2a").Replace("(", "\\28").Replace(")", "\\29").Replace("\0", "\\00");
        }

        // Novell returns sbyte[]: copied, not cast, to byte[].
        private static SecurityIdentifier ToSid(sbyte[] value)
        {
            var bytes = new byte[value.Length];
            Buffer.BlockCopy(value, 0, bytes, 0, value.Length);
            return new SecurityIdentifier(bytes, 0);
        }
    }
}
