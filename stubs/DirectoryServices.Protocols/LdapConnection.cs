// Stand-in for the LDAP client System.DirectoryServices.Protocols: Mono's LdapConnection throws
// NotImplementedException on every member. This one does real LDAP v3 over Mono's
// Novell.Directory.Ldap. Server: any name (null, a domain, a forest, a host) goes to
// ADMPWD_LDAP_SERVER (host[:port]); the requested port is kept unless it is plain LDAP's 389 and the
// setting names a port. A connection without credentials binds as ADMPWD_LDAP_USER /
// ADMPWD_LDAP_PASSWORD, the process's own account as Kerberos would give it on Windows; with a
// NetworkCredential it binds as DOMAIN\user. Binds are simple binds on plain LDAP, so the locator
// flags, signing and sealing options are kept but have nothing to act on.
// Only the members the project calls are here.
using System.Collections.Generic;
using System.Net;
using Novell.Directory.Ldap;
using Nv = Novell.Directory.Ldap;

namespace System.DirectoryServices.Protocols
{
    [Flags]
    public enum LocatorFlags { WriteableRequired = 0x1000 }

    public enum ReferralChasingOptions { All = 0x60 }

    public class LdapDirectoryIdentifier
    {
        public LdapDirectoryIdentifier(string server, int portNumber)
        {
            Servers = new[] { server };
            PortNumber = portNumber;
        }

        public string[] Servers { get; }
        public int PortNumber { get; }
    }

    public class LdapSessionOptions
    {
        public LocatorFlags LocatorFlag { get; set; }
        public ReferralChasingOptions ReferralChasing { get; set; }
        public bool Sealing { get; set; }
        public bool Signing { get; set; }
    }

    public class LdapConnection : IDisposable
    {
        private readonly LdapDirectoryIdentifier identifier;
        private readonly NetworkCredential credential;
        private Nv.LdapConnection conn;

        public LdapConnection(LdapDirectoryIdentifier identifier) : this(identifier, null) { }

        public LdapConnection(LdapDirectoryIdentifier identifier, NetworkCredential credential)
        {
            this.identifier = identifier;
            this.credential = credential;
        }

        public LdapSessionOptions SessionOptions { get; } = new LdapSessionOptions();
        public TimeSpan Timeout { get; set; } = TimeSpan.FromMinutes(2);

        public DirectoryResponse SendRequest(DirectoryRequest request)
        {
            try
            {
                Connect();
                var search = request as SearchRequest;
                if (search != null)
                    return Search(search);
                var modify = request as ModifyRequest;
                if (modify != null)
                {
                    var mods = new List<LdapModification>();
                    foreach (var m in modify.Modifications)
                    {
                        var attr = new LdapAttribute(m.Name);
                        foreach (var v in m.values)
                        {
                            if (v is byte[]) attr.addValue(ToSbytes((byte[])v));
                            else attr.addValue(v.ToString());
                        }
                        mods.Add(new LdapModification((int)m.Operation, attr));
                    }
                    conn.Modify(modify.DistinguishedName, mods.ToArray(), Constraints(new LdapConstraints(), modify));
                    return new ModifyResponse();
                }
            }
            catch (LdapException e)
            {
                var response = new DirectoryResponse { ResultCode = (ResultCode)e.ResultCode, ErrorMessage = e.LdapErrorMessage };
                throw new DirectoryOperationException(response, e.Message + (string.IsNullOrEmpty(e.LdapErrorMessage) ? "" : ": " + e.LdapErrorMessage));
            }
            throw new NotSupportedException(request.GetType().Name);
        }

        private SearchResponse Search(SearchRequest request)
        {
            var cons = (LdapSearchConstraints)Constraints(new LdapSearchConstraints(), request);
            cons.ServerTimeLimit = (int)request.TimeLimit.TotalSeconds;
            cons.BatchSize = 0;
            var attrs = new string[request.Attributes.Count];
            request.Attributes.CopyTo(attrs, 0);
            var results = conn.Search(request.DistinguishedName ?? "", (int)request.Scope, request.Filter ?? "(objectClass=*)",
                attrs.Length > 0 ? attrs : null, false, cons);
            var entries = new List<SearchResultEntry>();
            while (results.hasMore())
            {
                LdapEntry found;
                try
                {
                    found = results.next();
                }
                catch (LdapReferralException)
                {
                    continue; // continuation references are not chased
                }
                var entry = new SearchResultEntry { DistinguishedName = found.DN };
                foreach (LdapAttribute a in found.getAttributeSet())
                {
                    var attr = new DirectoryAttribute { Name = a.Name };
                    foreach (var v in a.ByteValueArray)
                        attr.Add(ToBytes(v));
                    entry.Attributes.attributes[a.Name.ToLowerInvariant()] = attr;
                }
                entries.Add(entry);
            }
            var controls = new List<DirectoryControl>();
            foreach (var c in results.ResponseControls ?? new LdapControl[0])
            {
                var value = ToBytes(c.getValue());
                controls.Add(c.ID == "1.2.840.113556.1.4.319" ? new PageResultResponseControl(value, c.Critical) : new DirectoryControl(c.ID, value, c.Critical, true));
            }
            return new SearchResponse { Entries = new SearchResultEntryCollection(entries), Controls = controls.ToArray() };
        }

        private LdapConstraints Constraints(LdapConstraints cons, DirectoryRequest request)
        {
            // No client-side timer: Novell's timer thread can sleep a negative time under Mono and
            // its exception ends the process. The server-side limit of a search stands.
            cons.TimeLimit = 0;
            cons.ReferralFollowing = false;
            var controls = new List<LdapControl>();
            foreach (var c in request.Controls)
            {
                var value = c.GetValue();
                controls.Add(new LdapControl(c.Type, c.IsCritical, value == null ? null : ToSbytes(value)));
            }
            cons.setControls(controls.ToArray());
            return cons;
        }

        private void Connect()
        {
            if (conn != null)
                return;
            var host = identifier.Servers[0];
            var port = identifier.PortNumber;
            var setting = Environment.GetEnvironmentVariable("ADMPWD_LDAP_SERVER");
            if (!string.IsNullOrEmpty(setting))
            {
                var parts = setting.Split(':');
                host = parts[0];
                if (parts.Length > 1 && (port == 389 || port == 0))
                    port = int.Parse(parts[1]);
            }
            conn = new Nv.LdapConnection();
            conn.Connect(string.IsNullOrEmpty(host) ? "localhost" : host, port == 0 ? 389 : port);
            if (credential != null)
                conn.Bind(3, string.IsNullOrEmpty(credential.Domain) ? credential.UserName : credential.Domain + "\\" + credential.UserName, credential.Password);
            else if (Environment.GetEnvironmentVariable("ADMPWD_LDAP_USER") != null)
                conn.Bind(3, Environment.GetEnvironmentVariable("ADMPWD_LDAP_USER"), Environment.GetEnvironmentVariable("ADMPWD_LDAP_PASSWORD"));
        }

        public void Dispose()
        {
            if (conn != null && conn.Connected)
                Disconnect(conn);
            conn = null;
        }

        // Novell's Disconnect disposes the socket's stream before it stops its reader thread: a
        // reader then between two reads fails on the disposed stream, and that exception ends the
        // process. Shut down, the socket gives the reader an end of stream, which it handles by
        // closing the connection itself; Disconnect then has no more to do. (The WindowsSignIn
        // stand-in disconnects its connections here too.)
        public static void Disconnect(Nv.LdapConnection conn)
        {
            var flags = Reflection.BindingFlags.NonPublic | Reflection.BindingFlags.Instance;
            var connection = typeof(Nv.LdapConnection).GetField("conn", flags).GetValue(conn);
            var reader = (Threading.Thread)connection.GetType().GetField("reader", flags).GetValue(connection);
            if (reader != null)
            {
                ((Net.Sockets.TcpClient)connection.GetType().GetField("socket", flags).GetValue(connection)).Client.Shutdown(Net.Sockets.SocketShutdown.Both);
                reader.Join();
            }
            conn.Disconnect();
        }

        // Novell works in sbyte[]; values are copied, not cast (a cast array breaks Mono's ACE parser).
        internal static byte[] ToBytes(sbyte[] data)
        {
            if (data == null) return null;
            var result = new byte[data.Length];
            Buffer.BlockCopy(data, 0, result, 0, data.Length);
            return result;
        }

        internal static sbyte[] ToSbytes(byte[] data)
        {
            var result = new sbyte[data.Length];
            Buffer.BlockCopy(data, 0, result, 0, data.Length);
            return result;
        }
    }
}
