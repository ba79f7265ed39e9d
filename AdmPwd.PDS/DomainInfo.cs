/*
 * Describes one directory domain by its DNS name and base DN, and runs LDAP queries against it. It
 * makes paged counts of computers and users that carry the managed password attribute, looks up a
 * user's nested membership in groups of one fixed type, and checks an object's DACL for the
 * read-password or reset-password extended right. Each query opens its own connection through
 * DirectoryUtils, so DnsName and dn must be set before any call. The two permission methods scan
 * access rules the same way: one reduces the matches to a yes or no, the other returns every
 * matching entry. Equality and hashing rest on DnsName alone, ignoring case.
 */
using AdmPwd.Utils;
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.Protocols;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;

namespace AdmPwd.PDS
{
    /// <summary>
    /// Two instances are equal when their DnsName values match ignoring case under the current
    /// culture. The three counters stay zero until the Count methods have run.
    /// </summary>
    public class DomainInfo : IEquatable<DomainInfo>
    {
        /// <summary>
        /// {0} is filled with the password attribute name, and the presence test keeps only
        /// computers that have that attribute set.
        /// </summary>
        protected static string filterTemplate_ManagedMachines = "(&(objectClass=computer)(objectCategory=computer)({0}=*))";
        /// <summary>
        /// Used as a base DN, this form lets a search reach an object by its SID string instead of
        /// by its distinguished name.
        /// </summary>
        protected static string filterTemplate_SidToDN = "<SID={0}>";
        /// <summary>
        /// {0} takes an escaped user DN. A group matches only if it has exactly this groupType
        /// value and an objectSid present.
        /// </summary>
        protected static string filterTemplate_LocalGroupsMemberOf = "(&(objectClass=group)(groupType=2147483652)(member:1.2.840.113556.1.4.1941:={0})(objectSid=*))";
        public string DnsName;
        /// <summary>
        /// Base DN of the domain. Both count methods search beneath it, and the group lookup
        /// searches for groups under it.
        /// </summary>
        public string dn;

        /// <summary>
        /// Computers whose pwdLastSet is newer than the stale cutoff. _managedMachinesTotal counts
        /// every computer with the password attribute, stale or not.
        /// </summary>
        protected uint _managedMachines;
        protected uint _managedMachinesTotal;
        public uint ManagedMachines { get { return _managedMachines; } }
        public uint ManagedMachinesTotal { get { return _managedMachinesTotal; } }
        protected uint _managedUserAccounts;
        public uint ManagedUserAccounts { get { return _managedUserAccounts; } }

        /// <summary>
        /// Age in days past which a computer's pwdLastSet no longer makes it count as managed.
        /// </summary>
        protected static int StaleComputerThreshold = 60;
        /// <summary>
        /// Five minutes, used both as the server time limit of the search and as the client timeout
        /// of the connection.
        /// </summary>
        protected static TimeSpan timeout = new TimeSpan(0, 5, 0);
        /// <summary>
        /// Entries requested per page by both count methods.
        /// </summary>
        protected static int pageSize = 500;
        
        public bool isForestRootDomain = false;

        /// <summary>
        /// Pages through every computer under dn that has the password attribute. It counts all of
        /// them and, separately, those whose pwdLastSet is later than now minus
        /// StaleComputerThreshold days. The fields are written only after the loop ends, so an
        /// exception leaves the previous counts in place.
        /// </summary>
        public void CountManagedMachines()
        {
            uint managedMachines = 0;
            uint machineCount = 0;

            using (LdapConnection cn = DirectoryUtils.GetLdapConnection(DnsName, ConnectionType.LDAP))
            {
                string passwordUpdateThreshold;
                SearchRequest searchRequest;
                PageResultRequestControl pageRequest;
                bool lastPage;

                // The cutoff is local now minus 60 days, turned into a UTC file-time string so it
                // can be compared with pwdLastSet, which the directory returns as a decimal file
                // time.
                DateTime threshold = DateTime.Now;
                threshold = threshold.AddDays(-StaleComputerThreshold);
                passwordUpdateThreshold = threshold.ToFileTimeUtc().ToString();

                searchRequest = new SearchRequest();
                searchRequest.Filter = string.Format(filterTemplate_ManagedMachines, Constants.PasswordAttributeName);
                searchRequest.Scope = System.DirectoryServices.Protocols.SearchScope.Subtree;
                // Only pwdLastSet is fetched, since the count needs nothing else from each entry.
                searchRequest.Attributes.Add("pwdLastSet");
                searchRequest.DistinguishedName = dn;
                searchRequest.TimeLimit = timeout;

                cn.Timeout = timeout;

                // The same control object stays attached to the request. Setting its Cookie below
                // makes the next SendRequest ask for the following page.
                pageRequest = new PageResultRequestControl(pageSize);
                searchRequest.Controls.Add(pageRequest);

                lastPage = false;
                // In this loop, lastPage becomes true once the last page has arrived, and that is
                // what ends the loop.
                while (!lastPage)
                {
                    SearchResponse response = cn.SendRequest(searchRequest) as SearchResponse;
                    // A server that returns no paging response control ends the count with an
                    // exception, before any entry of that page is counted.
                    PageResultResponseControl pageResponse = response.Controls.Where(x => (x is PageResultResponseControl)).FirstOrDefault() as PageResultResponseControl;
                    if (pageResponse == null)
                        throw new DirectoryOperationException("Paging is not supported");

                    // The entries of the final page are still counted below before the loop
                    // condition is checked again.
                    if (pageResponse.Cookie.Length == 0)
                        lastPage = true;
                    else
                        pageRequest.Cookie = pageResponse.Cookie;

                    foreach (SearchResultEntry entry in response.Entries)
                    {
                        ++machineCount;

                        // A computer without pwdLastSet adds to the total only. The comparison is
                        // a case-insensitive string comparison. With digit strings of equal length
                        // it orders them as numbers, e.g. 133100000000000000 is greater than a
                        // cutoff of 133000000000000000, so that computer counts as managed.
                        if (entry.Attributes["pwdlastset"] != null &&
                            string.Compare(entry.Attributes["pwdlastset"].GetValues(typeof(string))[0] as string, passwordUpdateThreshold, true) > 0)
                            ++managedMachines;
                    }
                }
            }

            _managedMachines = managedMachines;
            _managedMachinesTotal = machineCount;
        }

        /// <summary>
        /// Counts the user accounts in this domain that carry the managed password attribute.
        /// </summary>
        public void CountManagedUsers()
        {
            // Uses the same page size as the computer count but applies no pwdLastSet cutoff.
            // Every matching account is counted, and the count is cast to uint.
            _managedUserAccounts = (uint)DirectoryUtils.Search(string.Format("(&(objectCategory=person)(objectClass=user)({0}=*))", Constants.PasswordAttributeName),
                dn, DnsName, ConnectionType.LDAP, pageSize).Count;
        }

        /// <summary>
        /// HasPermissionOnComputerObject with the access-control settings.
        /// </summary>
        public bool HasPermissionOnADObject(ADRightType permission, string objectDN, WindowsIdentity identity, Config.PDSAccessControl accessControl)
        {
            // Unpacks the three Honor flags from the settings object and delegates. accessControl
            // is dereferenced, so it must not be null.
            return HasPermissionOnComputerObject(permission, objectDN, identity, accessControl.HonorFullControlPermission,
                accessControl.HonorAllExtendedRightsPermission, accessControl.HonorLocalGroupsFromRemoteComputerDomain);
        }

        /// <summary>
        /// Finds the user's own entry by SID, then returns the SIDs of groups under dn that hold
        /// the user directly or through nesting. Any exception ends the work quietly and returns
        /// what was gathered so far, so an unreachable domain yields an empty list.
        /// </summary>
        public List<SecurityIdentifier> GetLocalGroupMembership(WindowsIdentity id)
        {
            List<SecurityIdentifier> groups = new List<SecurityIdentifier>();
            try
            {
                using (LdapConnection cn = DirectoryUtils.GetLdapConnection(DnsName, ConnectionType.LDAP))
                {
                    SearchRequest searchRequest = new SearchRequest();
                    // Attribute "1.1" asks the server for no attributes, because only the entry's
                    // DN is needed.
                    searchRequest.Attributes.Add("1.1");
                    // Base scope on the SID form of the DN locates the user without knowing where
                    // it sits in the tree.
                    searchRequest.DistinguishedName = string.Format(filterTemplate_SidToDN, id.User.ToString());
                    searchRequest.Filter = "(objectClass=*)";
                    searchRequest.Scope = System.DirectoryServices.Protocols.SearchScope.Base;
                    
                    SearchResponse response = cn.SendRequest(searchRequest) as SearchResponse;
                    // No entry means this domain does not know the SID, and the empty list is
                    // returned.
                    if (response.Entries.Count > 0)
                    {
                        string userdn = response.Entries[0].DistinguishedName;
                        // A fresh request is built, so the base scope and the "1.1" attribute list
                        // of the first search do not carry over.
                        searchRequest = new SearchRequest();
                        searchRequest.DistinguishedName = dn;
                        // The matching rule OID in the filter walks membership transitively, so
                        // groups that contain the user through other groups also match. The DN's
                        // filter special characters are escaped (RFC 4515).
                        searchRequest.Filter = string.Format(filterTemplate_LocalGroupsMemberOf, DirectoryUtils.EscapeFilterValue(userdn));
                        searchRequest.Attributes.Add("objectSid");
                        
                        response = cn.SendRequest(searchRequest) as SearchResponse;

                        foreach (SearchResultEntry entry in response.Entries)
                        {
                            // objectSid comes back as raw bytes, and the filter guarantees it is
                            // present. The SID is read from offset 0.
                            byte[] byteSID = entry.Attributes["objectsid"].GetValues(typeof(byte[]))[0] as byte[];
                            groups.Add(new SecurityIdentifier(byteSID, 0));
                        }
                    }
                }
            }
            catch (Exception) { }
            
            return groups;
        }

        /// <summary>
        /// Reads the object's DACL and collects the identities of rules that allow or deny the
        /// right. It then decides in a fixed order: a deny for the user's own SID wins, then an
        /// allow for it, then a deny for any group, then an allow for any group. It returns false
        /// when the DACL cannot be read, when the right is neither ReadPassword nor ResetPassword,
        /// or when no rule names the user or one of their groups.
        /// </summary>
        public bool HasPermissionOnComputerObject(ADRightType permission, string computerDN, WindowsIdentity identity, bool honorFullControl, bool honorAllExtendedRights, bool IncludeComputerDomainLocalGroups)
        {
            using (LdapConnection cn = DirectoryUtils.GetLdapConnection(DnsName, ConnectionType.LDAP))
            {
                // Only the DACL is requested. A null result ends the check with false.
                ActiveDirectorySecurity accessRules = DirectoryUtils.GetObjectSecurity(cn, computerDN, System.DirectoryServices.Protocols.SecurityMasks.Dacl);
                if (accessRules == null)
                {
                    return false;
                }

                List<IdentityReference> allows = new List<IdentityReference>();
                List<IdentityReference> denies = new List<IdentityReference>();

                Guid permissionGUIDFilter;
                Guid schemaGuid;
                // Rules whose ObjectType is Guid.Empty are weighed like rules for the computer
                // schema class in the two Honor branches below.
                Guid allGuid = Guid.Empty;
                schemaGuid = Guid.Parse(Constants.ComputerSchemaGuid);

                // Only the two password rights are handled. Any other value returns false before
                // the rules are read.
                switch (permission)
                {
                    case ADRightType.ReadPassword:
                        permissionGUIDFilter = Guid.Parse(Constants.ReadPasswordPermissionID);
                        break;
                    case ADRightType.ResetPassword:
                        permissionGUIDFilter = Guid.Parse(Constants.ResetPasswordPermissionID);
                        break;

                    default:
                        return false;
                }


                // Inherited rules are included, and identities are read as SIDs so they can be
                // matched against the token's SIDs. A rule that meets several tests lands in a
                // list more than once, which Intersect below makes harmless.
                foreach (ActiveDirectoryAccessRule accessRule in accessRules.GetAccessRules(true, true, typeof(SecurityIdentifier)))
                {
                    // A rule counts for the specific right only when its object type is that
                    // right's GUID and its rights include ExtendedRight.
                    if (accessRule.ObjectType == permissionGUIDFilter && (accessRule.ActiveDirectoryRights & ActiveDirectoryRights.ExtendedRight) == ActiveDirectoryRights.ExtendedRight)
                    {
                        if (accessRule.AccessControlType == AccessControlType.Allow)
                            allows.Add(accessRule.IdentityReference);
                        else
                            denies.Add(accessRule.IdentityReference);
                    }

                    // With honorFullControl, a GenericAll rule on the computer class or on all
                    // types also grants or denies the right.
                    if (honorFullControl)
                    {
                        if (accessRule.ObjectType == schemaGuid || accessRule.ObjectType == allGuid)
                        {
                            if ((accessRule.ActiveDirectoryRights & ActiveDirectoryRights.GenericAll) == ActiveDirectoryRights.GenericAll)
                            {
                                if (accessRule.AccessControlType == AccessControlType.Allow)
                                    allows.Add(accessRule.IdentityReference);
                                else
                                    denies.Add(accessRule.IdentityReference);
                            }
                        }
                    }

                    // With honorAllExtendedRights, an ExtendedRight rule scoped to the computer
                    // class or to all types, rather than to this one right, also counts.
                    if (honorAllExtendedRights)
                    {
                        if (accessRule.ObjectType == schemaGuid || accessRule.ObjectType == allGuid)
                        {
                            if ((accessRule.ActiveDirectoryRights & ActiveDirectoryRights.ExtendedRight) == ActiveDirectoryRights.ExtendedRight)
                            {
                                if (accessRule.AccessControlType == AccessControlType.Allow)
                                    allows.Add(accessRule.IdentityReference);
                                else
                                    denies.Add(accessRule.IdentityReference);
                            }
                        }
                    }
                }


                // Get the complete right-identity list of Groups the user is part of.
                List<IdentityReference> tokenGroups = new List<IdentityReference>(identity.Groups);
                // The user's own SID is kept apart from the groups so that rules naming the user
                // are weighed first.
                List<IdentityReference> userIdentity = new List<IdentityReference>();
                userIdentity.Add(identity.User);

                // Groups found in this domain are added to the token's groups. The lookup swallows
                // its errors, so a failure only leaves those groups out.
                if (IncludeComputerDomainLocalGroups)
                {
                    tokenGroups.AddRange(GetLocalGroupMembership(identity));
                }

                // Order matters. A user allowed by their own SID but denied through a group gets
                // true. A user denied by their own SID gets false even if a group allows them.
                if (denies.Intersect(userIdentity).Count() > 0)
                    return false;

                if (allows.Intersect(userIdentity).Count() > 0)
                    return true;

                if (denies.Intersect(tokenGroups).Count() > 0)
                    return false;

                if (allows.Intersect(tokenGroups).Count() > 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Does the same DACL scan as HasPermissionOnComputerObject, but returns each matching rule
        /// tagged with how it matched instead of a verdict. Entries are listed in the order the
        /// verdict weighs them: user denies, user allows, group denies, group allows. On an
        /// unreadable DACL or an unhandled right, the result holds only the user's name and an
        /// empty list.
        /// </summary>
        public UserPermissionStats GetUserPermissionOnComputerObject(ADRightType permission, string computerDN, WindowsIdentity identity, bool honorFullControl, bool honorAllExtendedRights, bool IncludeComputerDomainLocalGroups)
        {
            UserPermissionStats retVal = new UserPermissionStats();
            // The name is set before any lookup so that every return path reports the user.
            retVal.User = identity.Name;

            using (LdapConnection cn = DirectoryUtils.GetLdapConnection(DnsName, ConnectionType.LDAP))
            {
                ActiveDirectorySecurity accessRules = DirectoryUtils.GetObjectSecurity(cn, computerDN, System.DirectoryServices.Protocols.SecurityMasks.Dacl);
                if (accessRules == null)
                {
                    return retVal;
                }

                List<PermissionEntry> allows = new List<PermissionEntry>();
                List<PermissionEntry> denies = new List<PermissionEntry>();

                Guid permissionGUIDFilter;
                Guid schemaGuid;
                Guid allGuid = Guid.Empty;
                schemaGuid = Guid.Parse(Constants.ComputerSchemaGuid);

                switch (permission)
                {
                    case ADRightType.ReadPassword:
                        permissionGUIDFilter = Guid.Parse(Constants.ReadPasswordPermissionID);
                        break;
                    case ADRightType.ResetPassword:
                        permissionGUIDFilter = Guid.Parse(Constants.ResetPasswordPermissionID);
                        break;

                    default:
                        return retVal;
                }


                foreach (ActiveDirectoryAccessRule accessRule in accessRules.GetAccessRules(true, true, typeof(SecurityIdentifier)))
                {
                    if (accessRule.ObjectType == permissionGUIDFilter && (accessRule.ActiveDirectoryRights & ActiveDirectoryRights.ExtendedRight) == ActiveDirectoryRights.ExtendedRight)
                    {
                        // Each PermissionEntry keeps the rule itself as well, so callers can show
                        // its full details.
                        if (accessRule.AccessControlType == AccessControlType.Allow)
                            allows.Add(new PermissionEntry(accessRule.AccessControlType, PermissionType.ExtendedRight, accessRule.IdentityReference, accessRule));
                        else
                            denies.Add(new PermissionEntry(accessRule.AccessControlType, PermissionType.ExtendedRight, accessRule.IdentityReference, accessRule));
                    }

                    if (honorFullControl)
                    {
                        if (accessRule.ObjectType == schemaGuid || accessRule.ObjectType == allGuid)
                        {
                            if ((accessRule.ActiveDirectoryRights & ActiveDirectoryRights.GenericAll) == ActiveDirectoryRights.GenericAll)
                            {
                                if (accessRule.AccessControlType == AccessControlType.Allow)
                                    allows.Add(new PermissionEntry(accessRule.AccessControlType, PermissionType.FullControl, accessRule.IdentityReference, accessRule));
                                else
                                    denies.Add(new PermissionEntry(accessRule.AccessControlType, PermissionType.FullControl, accessRule.IdentityReference, accessRule));
                            }
                        }
                    }

                    if (honorAllExtendedRights)
                    {
                        if (accessRule.ObjectType == schemaGuid || accessRule.ObjectType == allGuid)
                        {
                            if ((accessRule.ActiveDirectoryRights & ActiveDirectoryRights.ExtendedRight) == ActiveDirectoryRights.ExtendedRight)
                            {
                                if (accessRule.AccessControlType == AccessControlType.Allow)
                                    allows.Add(new PermissionEntry(accessRule.AccessControlType, PermissionType.AllExtendedRights, accessRule.IdentityReference, accessRule));
                                else
                                    denies.Add(new PermissionEntry(accessRule.AccessControlType, PermissionType.AllExtendedRights, accessRule.IdentityReference, accessRule));
                            }
                        }
                    }
                }

                // Get the complete right-identity list of Groups the user is part of.
                List<IdentityReference> tokenGroups = new List<IdentityReference>(identity.Groups);
                List<IdentityReference> userIdentity = new List<IdentityReference>();
                userIdentity.Add(identity.User);

                if (IncludeComputerDomainLocalGroups)
                {
                    tokenGroups.AddRange(GetLocalGroupMembership(identity));
                }

                // Unlike the Intersect calls in the verdict method, Where keeps duplicates. A rule
                // that matched several tests appears once per test, each time with its own
                // PermissionType.
                foreach (PermissionEntry item in denies.Where(x => userIdentity.Contains(x.Identity)))
                     retVal.Permissions.Add(item);

                foreach (PermissionEntry item in allows.Where(x => userIdentity.Contains(x.Identity)))
                    retVal.Permissions.Add(item);
                
                foreach(PermissionEntry item in denies.Where(x => tokenGroups.Contains(x.Identity)))                   
                    retVal.Permissions.Add(item);

                foreach (PermissionEntry item in allows.Where(x => tokenGroups.Contains(x.Identity)))
                    retVal.Permissions.Add(item);
            }

            return retVal;
        }

        /// <summary>
        /// Two null DnsName values also compare equal here, since string.Compare treats them as the
        /// same.
        /// </summary>
        public bool Equals(DomainInfo other)
        {
            if (other == null)
            {
                return false;
            }

            if (string.Compare(DnsName, other.DnsName, System.StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                return true;
            }

            return false;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Any object that is not a DomainInfo is unequal.
            DomainInfo objInfo = obj as DomainInfo;
            if (objInfo == null)
            {
                return false;
            }

            return Equals(objInfo);
        }

        public override int GetHashCode()
        {
            // The hash is taken from DnsName without case, as Equals compares. A null DnsName
            // throws here.
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(DnsName);
        }


        public static bool operator ==(DomainInfo d1, DomainInfo d2)
        {
            // Casting to object keeps these null checks from calling the operator itself. When
            // either side is null, the result is true only if both are null.
            if ((object)d1 == null || (object)d2 == null)
            {
                return object.Equals(d1, d2);
            }

            return d1.Equals(d2);
        }

        public static bool operator !=(DomainInfo d1, DomainInfo d2)
        {
            if ((object)d1 == null || (object)d2 == null)
            {
                return !object.Equals(d1, d2);
            }

            return !d1.Equals(d2);
        }
    }

    /// <summary>
    /// One access rule that matched a permission check, with its allow or deny type, the way it
    /// matched and the identity it names.
    /// </summary>
    public class PermissionEntry
    {
        public AccessControlType AccessType;
        public PermissionType PermissionType;
        public IdentityReference Identity;
        public ActiveDirectoryAccessRule Access;

        public PermissionEntry(AccessControlType accType, PermissionType perm, IdentityReference id, ActiveDirectoryAccessRule rule)
        {
            this.AccessType = accType;
            this.PermissionType = perm;
            this.Identity = id;
            this.Access = rule;
        }
    }

    /// <summary>
    /// Result of GetUserPermissionOnComputerObject. Permissions starts as an empty list on each new
    /// instance.
    /// </summary>
    public class UserPermissionStats
    {
        public string User;
        public List<PermissionEntry> Permissions = new List<PermissionEntry>();
    }
}
