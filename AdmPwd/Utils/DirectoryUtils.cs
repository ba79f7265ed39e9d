using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.DirectoryServices.Protocols;
using AdmPwd.Utils;
using AdmPwd.Types;
using System.DirectoryServices;
using System.Net;
using SearchScope = System.DirectoryServices.Protocols.SearchScope;
using SecurityMasks = System.DirectoryServices.Protocols.SecurityMasks;

namespace AdmPwd.Utils
{
    public static class DirectoryUtils
    {
        /// <summary>
        /// Create connection to LDAP
        /// </summary>
        /// <param name="serverName">Hostname of Domain Controller</param>
        /// <param name="type">Connection type corresponding to AdmPwd.Utils.ConnectionType</param>
        /// <returns>A LdapConnection object</returns>
        public static LdapConnection GetLdapConnection(string serverName, ConnectionType type)
        {
            // An empty name becomes null so the directory locator picks a domain controller
            // instead of connecting to a host named "".
            var server = string.IsNullOrEmpty(serverName) ? null : serverName;
            // The enum value is cast straight to the port, so ConnectionType values must be valid
            // port numbers.
            var conn = new LdapConnection(new LdapDirectoryIdentifier(server, (int)type));
            // Only plain LDAP asks the locator for a writeable controller; writes through other
            // connection types have no such guarantee.
            if (type == ConnectionType.LDAP)
                conn.SessionOptions.LocatorFlag |= LocatorFlags.WriteableRequired;

            return conn;
        }

        /// <summary>
        /// Determine if the object with given distinguished name is computer object
        /// </summary>
        /// <param name="DN">Distinguished name of identity to be verified</param>
        /// <param name="conn">LDAP connection</param>
        /// <returns>If the object with given distinguished name is computer object,
        /// then return true; otherwise return false.</returns>
        public static bool IsComputerObject(string DN, LdapConnection conn = null)
        {
            // Create Directory Context using the connection settings; a connection made here is
            // disposed after the check.
            if (conn == null)
                using (conn = GetLdapConnection(null, ConnectionType.LDAP))
                    return IsComputerObject(DN, conn);

            // The base-scope search matches only when the object itself passes the filter. "1.1"
            // requests no attributes, so only the entry count is used.
            SearchRequest request = new SearchRequest(DN, "(objectClass=computer)",
                                         SearchScope.Base, new string[] { "1.1" });

            SearchResponse searchResponse = (SearchResponse)conn.SendRequest(request);

            return (searchResponse.Entries.Count > 0);
        }

        /// <summary>
        /// Determine if the object with given distinguished name is User object
        /// </summary>
        /// <param name="DN">Distinguished name of identity to be verified</param>
        /// <returns>If the object with given distinguished name is User object
        /// then return true; otherwise return false.</returns>
        public static bool IsUserObject(string DN, LdapConnection conn = null)
        {
            // Create Directory Context using the connection settings; a connection made here is
            // disposed after the check.
            if (conn == null)
                using (conn = GetLdapConnection(null, ConnectionType.LDAP))
                    return IsUserObject(DN, conn);

            // A user is recognized only when objectCategory is organizationalPerson as well as
            // objectClass user, which leaves out computer objects that also carry the user class.
            SearchRequest request = new SearchRequest(DN, "(&(objectClass=user)(objectCategory=organizationalPerson))",
                                         SearchScope.Base, new string[] { "1.1" });

            SearchResponse searchResponse = (SearchResponse)conn.SendRequest(request);

            return (searchResponse.Entries.Count > 0);
        }

        /// <summary>
        /// Performs LDAP search
        /// </summary>
        /// <param name="filter">LDAP filter</param>
        /// <param name="baseDN">Base DN</param>
        /// <param name="forestDnsName">Forest DNS name</param>
        /// <param name="connType">LDAP connection type</param>
        /// <param name="pageSize">Page size; if 0, no paging is performed</param>
        /// <returns></returns>
        public static List<string> Search(string filter, string baseDN, string forestDnsName, ConnectionType connType = ConnectionType.LDAP, int pageSize = 0)
        {
            var searchResults = new List<string>();

            using (var conn = GetLdapConnection(forestDnsName, connType))
            {
                var searchRequest = new SearchRequest();
                searchRequest.Filter = filter;
                searchRequest.Scope = SearchScope.Subtree;
                searchRequest.Attributes.Add("1.1");
                if (baseDN != null)
                    searchRequest.DistinguishedName = baseDN;

                // The control is created even when paging is off. It is added to the request, and
                // its cookie advanced, only when pageSize is above zero.
                var control = new PageResultRequestControl(pageSize);
                if(pageSize > 0)
                {
                    searchRequest.Controls.Add(control);
                    // DomainScope keeps a paged search from following referrals into other
                    // domains.
                    searchRequest.Controls.Add(new SearchOptionsControl(SearchOption.DomainScope));
                }

                var done = false;
                while (!done)
                {
                    // With paging, the same request object is resent on each pass, carrying the
                    // cookie stored on the previous pass.
                    var searchResponse = conn.SendRequest(searchRequest) as SearchResponse;
                    if(pageSize > 0)
                    {
                        PageResultResponseControl pageResponse = null;
                        if(searchResponse.Controls.Length > 0)
                        {
                            foreach(var item in searchResponse.Controls)
                            {
                                if(item is PageResultResponseControl)
                                {
                                    pageResponse = item as PageResultResponseControl;
                                    break;
                                }
                            }
                        }

                        // A server that ignores the paging control would otherwise return one page
                        // and stop silently, so the missing response control is raised as an
                        // error.
                        if (pageResponse == null)
                            throw new DirectoryOperationException("Paging is not supported");

                        // An empty cookie marks the last page; any other cookie fetches the next
                        // page on the following pass.
                        if (pageResponse.Cookie.Length == 0)
                            done = true;
                        else
                            control.Cookie = pageResponse.Cookie;
                    }
                    else
                    {
                        done = true;
                    }

                    // Entries are collected on every pass, including the last one, so the final
                    // page is not lost.
                    foreach (SearchResultEntry entry in searchResponse.Entries)
                        searchResults.Add(entry.DistinguishedName);
                }
            }

            return searchResults;
        }

        /// <summary>
        /// Retrieves schemaIDGuid of specified schema object
        /// </summary>
        /// <param name="conn">An active LDAP connection</param>
        /// <param name="schemaNcDn">Schema Naming Context</param>
        /// <param name="objectName">Common name of schema object</param>
        /// <param name="objectType">Type of schema object</param>
        /// <returns>schemaIDGuid of schema object</returns>
        public static Guid GetSchemaGuid(LdapConnection conn, string schemaNcDn, string objectName, SchemaObjectType objectType)
        {
            SearchRequest request = new SearchRequest();
            switch (objectType)
            {
                case Types.SchemaObjectType.Attribute:
                    // objectName is inserted into the filter without escaping, so filter
                    // characters in it change the query.
                    request.Filter = string.Format("(&(objectClass=attributeSchema)(cn={0}))", objectName);
                    break;
                case Types.SchemaObjectType.Class:
                    request.Filter = string.Format("(&(objectClass=classSchema)(cn={0}))", objectName);
                    break;
                default:
                    // Any value other than Attribute or Class searches by cn alone, without
                    // restricting the object class.
                    request.Filter = string.Format("(cn={0})", objectName);
                    break;
            }
            request.DistinguishedName = schemaNcDn;
            request.Attributes.Add("schemaIDGuid");

            var response = (SearchResponse)conn.SendRequest(request);
            if (response.Entries.Count == 0)
                throw new DirectoryOperationException("No such object found");

            // Only the first match is used. The schemaidguid value is read as raw bytes and must
            // be 16 long for the Guid constructor.
            return new Guid(response.Entries[0].Attributes["schemaidguid"].GetValues(typeof(byte[]))[0] as byte[]);
        }

        /// <summary>
        /// Sets a security descriptor of a specified object
        /// </summary>
        /// <param name="conn">An active LDAP connection</param>
        /// <param name="dn">Distinguished Name of object whose security descriptor to be set</param>
        /// <param name="sec">Security Descriptor containing new security attributes</param>
        /// <param name="securityMask">Specifies the parts of security descriptor to update</param>
        public static void SetObjectSecurity(LdapConnection conn, string dn, ActiveDirectorySecurity sec, SecurityMasks securityMask)
        {
            var data = sec.GetSecurityDescriptorBinaryForm();

            var request = new ModifyRequest(dn, DirectoryAttributeOperation.Replace, "ntSecurityDescriptor", data);
            // The flag control limits the write to the descriptor parts named in securityMask, so
            // the other parts stay as they are on the server.
            request.Controls.Add(new SecurityDescriptorFlagControl(securityMask));
            // ShowDeleted lets the request reach deleted objects as well.
            request.Controls.Add(new ShowDeletedControl());

            conn.SendRequest(request);
        }

        /// <summary>
        /// Retrieves a security descriptor of a specified object
        /// </summary>
        /// <param name="conn">An active LDAP connection</param>
        /// <param name="dn">Distinguished Name of object whose security descriptor to be retrieved</param>
        /// <returns>An object of class ActiveDirectorySecurity</returns>
        public static ActiveDirectorySecurity GetObjectSecurity(LdapConnection conn, string dn, SecurityMasks securityMask)
        {
            var request = new SearchRequest(dn, "(objectClass=*)", SearchScope.Base, "ntSecurityDescriptor");
            request.Controls.Add(new SecurityDescriptorFlagControl(securityMask));
            request.Controls.Add(new ShowDeletedControl());

            var response = (SearchResponse)conn.SendRequest(request);
            // A base-scope search returns at most one entry, so the loop runs once or not at all.
            // Both cases without a descriptor return null.
            foreach (SearchResultEntry entry in response.Entries)
            {
                if (entry.Attributes["ntsecuritydescriptor"] == null)
                    return null;
                var containerSecDescriptorBinary = entry.Attributes["ntsecuritydescriptor"].GetValues(typeof(byte[]))[0] as byte[];

                var containerSec = new ActiveDirectorySecurity();
                containerSec.SetSecurityDescriptorBinaryForm(containerSecDescriptorBinary);
                return containerSec;
            }
            return null;
        }

        /// <summary>
        /// Retrieves distinguised name of domain partition
        /// </summary>
        /// <param name="domain">Domain name</param>
        /// <returns></returns>
        public static string GetDomainDN(string domain)
        {
            string[] attrsToReturn = new string[] { "defaultNamingContext" };
            using (var conn = GetLdapConnection(domain, ConnectionType.LDAP))
            {
                var request = new SearchRequest();
                request.Attributes.AddRange(attrsToReturn);
                request.Scope = SearchScope.Base;
                // StandardString returns the value as "<GUID=..>;<SID=..>;DN". Splitting on ';'
                // and taking element 2 assumes both GUID and SID are present; a naming context
                // without a SID yields fewer parts and this throws.
                var dnControl = new ExtendedDNControl(ExtendedDNFlag.StandardString);
                request.Controls.Add(dnControl);

                var response = (SearchResponse)conn.SendRequest(request);
                return (response.Entries[0].Attributes["defaultNamingContext"].GetValues(typeof(string))[0] as string).Split(';')[2];
            }
        }

        /// <summary>
        /// Escapes a value placed in an LDAP search filter (RFC 4515).
        /// </summary>
        public static string EscapeFilterValue(string value)
        {
            return value.Replace("\\", "\\5c").Replace("*", "\\2a").Replace("(", "\\28").Replace(")", "\\29").Replace("\0", "\\00");
        }

        /// <summary>
        /// Returns a list of OU matching given distinguished name
        /// </summary>
        /// <param name="identity">Destinguished name (from root of the tree) or a partial name</param>
        /// <returns></returns>
        public static List<ObjectInfo> GetOU(string identity, string forestDnsName)
        {
            const string OrganizationalUnitRDN = "ou=";
            const string DomainRDN = "dc=";
            const string CommonRDN = "cn=";
            const string ObjectClass = "organizationalUnit";
            const string ObjectCategory = "organizationalUnit";

            var rv = new List<ObjectInfo>();
            var attrsToReturn = new string[] { "name" };

            // The Global Catalog is used so a partial name finds OUs in every domain of the
            // forest.
            using (var conn = GetLdapConnection(forestDnsName, ConnectionType.GlobalCatalog))
            {
                var request = new SearchRequest();
                request.Attributes.AddRange(attrsToReturn);

                // Input that starts with ou=, cn= or dc= is taken as a full DN and read directly.
                // Anything else is matched as an OU name across the subtree, with the filter's
                // special characters escaped (RFC 4515).
                if (identity.StartsWith(OrganizationalUnitRDN, StringComparison.CurrentCultureIgnoreCase) || 
                    identity.StartsWith(CommonRDN, StringComparison.CurrentCultureIgnoreCase) ||
                    identity.StartsWith(DomainRDN, StringComparison.CurrentCultureIgnoreCase))
                {
                    request.Filter = "(objectClass=*)";
                    // A base read returns the object whatever its class, so a DN that is not an OU
                    // is still returned.
                    request.Scope = SearchScope.Base;
                    request.DistinguishedName = identity;
                }
                else
                {
                    request.Filter = string.Format("(&(objectClass={0})(objectCategory={1})(ou={2}))", ObjectClass, ObjectCategory, EscapeFilterValue(identity));
                    request.Scope = SearchScope.Subtree;
                }

                var response = (SearchResponse)conn.SendRequest(request);
                foreach (SearchResultEntry entry in response.Entries)
                {
                    ObjectInfo o = new ObjectInfo();
                    o.DistinguishedName = entry.DistinguishedName;
                    foreach (string attr in entry.Attributes.AttributeNames)
                    {
                        if (attr == "name") o.Name = entry.Attributes[attr].GetValues(typeof(string))[0] as string;
                    }
                    rv.Add(o);
                }
            }

            return rv;
        }

        /// <summary>
        /// Removes password history
        /// </summary>
        /// <param name="objectDN">Disinguished Name of the object</param>
        /// <param name="forestDnsName">Forest name</param>
        /// <param name="KeepLast">How many old passwords to keep</param>
        /// <param name="newerThan">Only passwords valid since a later time are kept</param>
        /// <returns></returns>
        public static PasswordCleanupStatus CleanPasswordHistory(string objectDN, string forestDnsName, uint? KeepLast = null, DateTime? newerThan = null)
        {
            var attrsToReturn = new string[] { "cn", Constants.PasswordHistoryAttributeName };
            var o = new PasswordCleanupStatus(objectDN);

            // Null means keep everything. A limit above zero is raised by one for the current
            // password, the newest entry, so with KeepLast=2 indices 0 through 2 are kept.
            var keepLast = KeepLast ?? uint.MaxValue;
            if (keepLast > 0 && keepLast < uint.MaxValue)
                keepLast += 1;

            // With no cutoff, MinValue lets every entry pass the date test.
            var cutoffDay = newerThan ?? DateTime.MinValue;

            List<RawPasswordHistoryInfo> passwordHistory = new List<RawPasswordHistoryInfo>();
            using (var conn = GetLdapConnection(forestDnsName, ConnectionType.LDAP))
            {
                // Sealing and signing protect the password history while it travels. Referrals are
                // chased in case the object sits in another domain.
                conn.SessionOptions.ReferralChasing = ReferralChasingOptions.All;
                conn.SessionOptions.Sealing = true;
                conn.SessionOptions.Signing = true;

                var srchRequest = new SearchRequest(objectDN, "(objectClass=*)", SearchScope.Base, attrsToReturn);
                SearchResponse srchResponse = (SearchResponse)conn.SendRequest(srchRequest);

                foreach (SearchResultEntry entry in srchResponse.Entries)
                {
                    foreach (string attr in entry.Attributes.AttributeNames)
                    {
                        if (string.Compare(attr, "cn", true) == 0)
                        {
                            o.Name = entry.Attributes[attr].GetValues(typeof(string))[0] as string;
                        }
                        else if(string.Compare(attr, Constants.PasswordHistoryAttributeName, true) == 0)
                        {
                            // Entries come back sorted by RawPasswordHistoryInfo's own ordering.
                            // The keep loop assumes that ordering puts the entries to keep first.
                            passwordHistory = GetRawPasswordHistory(entry.Attributes[attr].GetValues(typeof(string)) as string[]);
                        }
                    }
                }

                var historyToKeep = new List<string>();
                for (int i = 0; i < passwordHistory.Count; i++)
                {
                    if (i >= keepLast) break;
                    // Both rules must hold: an entry past the count limit is dropped even if it is
                    // recent, and an old entry is dropped even if it is within the count.
                    if (passwordHistory[i].ValidSince > cutoffDay)
                        historyToKeep.Add(passwordHistory[i].RawData);
                }

                // Replace writes the whole kept list at once. An empty list removes the attribute
                // entirely.
                var modRequest = new ModifyRequest(objectDN, DirectoryAttributeOperation.Replace, Constants.PasswordHistoryAttributeName, historyToKeep.ToArray());
                conn.SendRequest(modRequest);

                o.PasswordsPreserved = (uint)historyToKeep.Count;
                // Removed is the total read minus the total kept, so it can never underflow.
                o.PasswordsRemoved = (uint)passwordHistory.Count - o.PasswordsPreserved;

                return o;
            }
        }

        private const int PageSize = 500;

        /// <summary>
        /// Finds computers by name in the whole forest (Global Catalog)
        /// </summary>
        /// <param name="forestDnsName">Forest name</param>
        /// <param name="computerName">Computer name (cn)</param>
        /// <returns>Distinguished names found: none, one, or several when the name is ambiguous</returns>
        public static List<string> GetComputerDN(string forestDnsName, string computerName)
        {
            return Search(string.Format("(&(objectCategory=computer)(cn={0}))", computerName), null, forestDnsName, ConnectionType.GlobalCatalog, PageSize);
        }

        /// <summary>
        /// Finds deleted computers by name; a deleted object keeps its sAMAccountName
        /// </summary>
        public static List<string> GetDeletedComputerDN(string forestDnsName, string computerName)
        {
            var rv = new List<string>();
            using (var conn = GetLdapConnection(forestDnsName, ConnectionType.LDAP))
            {
                var request = new SearchRequest(GetDomainDN(forestDnsName), string.Format("(&(objectClass=computer)(isDeleted=TRUE)(sAMAccountName={0}$))", computerName), SearchScope.Subtree, "1.1");
                request.Controls.Add(new ShowDeletedControl());
                var response = (SearchResponse)conn.SendRequest(request);
                foreach (SearchResultEntry entry in response.Entries)
                    rv.Add(entry.DistinguishedName);
            }
            return rv;
        }

        /// <summary>
        /// Finds user accounts by sAMAccountName in the whole forest (Global Catalog)
        /// </summary>
        public static List<string> GetAccountDN(string forestDnsName, string accountName)
        {
            return Search(string.Format("(&(objectCategory=person)(objectClass=user)(sAMAccountName={0}))", accountName), null, forestDnsName, ConnectionType.GlobalCatalog, PageSize);
        }

        /// <summary>
        /// Schedules a password reset: the stored expiration time becomes whenEffective, and whoever
        /// manages the password (the computer's agent, or the service for a managed account) replaces it then
        /// </summary>
        public static void ResetPassword(string objectDN, string forestDnsName, DateTime whenEffective)
        {
            using (var conn = GetLdapConnection(forestDnsName, ConnectionType.LDAP))
            {
                conn.SendRequest(new ModifyRequest(objectDN, DirectoryAttributeOperation.Replace, Constants.TimestampAttributeName, whenEffective.ToFileTimeUtc().ToString()));
            }
        }

        /// <summary>
        /// Reads the stored password, its expiration and optionally its history of a computer; deleted computers too
        /// </summary>
        public static RawComputerPasswordInfo GetRawPasswordComputerInfo(string computerDN, string forestDnsName, bool includePasswordHistory)
        {
            var info = new RawComputerPasswordInfo();
            GetRawPasswordInfo(info, "cn", computerDN, forestDnsName, includePasswordHistory);
            return info;
        }

        /// <summary>
        /// Reads the stored password, its expiration and optionally its history of a managed account
        /// </summary>
        public static RawAccountPasswordInfo GetRawPasswordAccountInfo(string accountDN, string forestDnsName, bool includePasswordHistory)
        {
            var info = new RawAccountPasswordInfo();
            GetRawPasswordInfo(info, "sAMAccountName", accountDN, forestDnsName, includePasswordHistory);
            return info;
        }

        private static void GetRawPasswordInfo(RawObjectPasswordInfo info, string nameAttribute, string objectDN, string forestDnsName, bool includePasswordHistory)
        {
            var attrsToReturn = new List<string> { nameAttribute, Constants.PasswordAttributeName, Constants.TimestampAttributeName };
            if (includePasswordHistory)
                attrsToReturn.Add(Constants.PasswordHistoryAttributeName);

            using (var conn = GetLdapConnection(forestDnsName, ConnectionType.LDAP))
            {
                var request = new SearchRequest(objectDN, "(objectClass=*)", SearchScope.Base, attrsToReturn.ToArray());
                request.Controls.Add(new ShowDeletedControl());
                var entry = ((SearchResponse)conn.SendRequest(request)).Entries[0];

                info.DistinguishedName = entry.DistinguishedName;
                // A deleted object's cn is "<name>\nDEL:<guid>".
                info.Name = (entry.Attributes[nameAttribute].GetValues(typeof(string))[0] as string).Split('\n')[0];
                var password = entry.Attributes[Constants.PasswordAttributeName];
                var expiration = entry.Attributes[Constants.TimestampAttributeName];
                info.RawPassword = new RawPasswordInfo(password == null ? null : password.GetValues(typeof(string))[0] as string,
                                                       expiration == null ? null : expiration.GetValues(typeof(string))[0] as string);
                var history = entry.Attributes[Constants.PasswordHistoryAttributeName];
                if (history != null)
                    info.RawPasswordHistory = GetRawPasswordHistory(history.GetValues(typeof(string)) as string[]);
            }
        }

        /// <summary>
        /// Returns managed accounts below the container whose password has expired or was never set
        /// </summary>
        public static List<string> GetExpiredManagedAccounts(string containerDN, string domainName)
        {
            var filter = string.Format("(&(objectCategory=person)(objectClass=user)(|(!({0}=*))({0}<={1})))", Constants.TimestampAttributeName, DateTime.UtcNow.ToFileTimeUtc());
            return Search(filter, containerDN, domainName, ConnectionType.LDAP, PageSize);
        }

        /// <summary>
        /// Sets a managed account's password in one modification: the account's own password, the stored
        /// (encrypted) copy, its expiration and, when history is kept, a history entry for it
        /// </summary>
        public static void SetManagedAccountPassword(string accountDN, uint keyId, string password, string encryptedPassword, string domainName, DateTime validUntil, bool keepHistory)
        {
            var mods = new List<DirectoryAttributeModification>();
            var unicodePwd = new DirectoryAttributeModification { Name = "unicodePwd", Operation = DirectoryAttributeOperation.Replace };
            unicodePwd.Add(System.Text.Encoding.Unicode.GetBytes("\"" + password + "\""));
            mods.Add(unicodePwd);
            var stored = new DirectoryAttributeModification { Name = Constants.PasswordAttributeName, Operation = DirectoryAttributeOperation.Replace };
            stored.Add(RawPasswordInfo.Format(keyId, encryptedPassword));
            mods.Add(stored);
            var expiration = new DirectoryAttributeModification { Name = Constants.TimestampAttributeName, Operation = DirectoryAttributeOperation.Replace };
            expiration.Add(validUntil.ToFileTimeUtc().ToString());
            mods.Add(expiration);
            if (keepHistory)
            {
                var history = new DirectoryAttributeModification { Name = Constants.PasswordHistoryAttributeName, Operation = DirectoryAttributeOperation.Add };
                history.Add(RawPasswordHistoryInfo.Format(DateTime.UtcNow, keyId, encryptedPassword));
                mods.Add(history);
            }

            using (var conn = GetLdapConnection(domainName, ConnectionType.LDAP))
            {
                conn.SendRequest(new ModifyRequest(accountDN, mods.ToArray()));
            }
        }

        /// <summary>
        /// Converts an array of raw entries into list of processed entries
        /// </summary>
        /// <param name="rawData">List of raw entries</param>
        /// <returns></returns>
        public static List<RawPasswordHistoryInfo> GetRawPasswordHistory (string[] rawData)
        {
            var history = new List<RawPasswordHistoryInfo>();
            // A null rawData array makes this throw.
            foreach(var raw in rawData)
            {
                history.Add(new RawPasswordHistoryInfo(raw));
            }
            history.Sort();
            return history;
        }
    }
}
