/*
 * Discovers an Active Directory forest over LDAP and keeps its naming contexts, its schema master
 * host, whether the caller is in the same forest, and its list of domains. GetForest builds an
 * instance through a chain of queries on one connection, each feeding the next. The rootDSE gives
 * the contexts, the schema context gives the role owner, and the configuration context locates the
 * partitions container. The root domain context then marks the forest root domain, which
 * ForestName and equality both rely on. GetDomainForDN maps a DN to its domain by the DN's dc=
 * suffix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AdmPwd.Utils;
using System.DirectoryServices.Protocols;


namespace AdmPwd.PDS
{
    /// <summary>
    /// Identity is the root domain naming context compared without case, so two instances whose
    /// root context is still null count as equal.
    /// </summary>
    public class ForestInfo : IEquatable<ForestInfo>
    {
        /// <summary>
        /// Filled only by GetForest; the constructor creates it empty so Add always has a list.
        /// </summary>
        public List<DomainInfo> forestDomains;
        public string ConfigurationNamingContext;
        public string SchemaNamingContext;
        public string SchemaNamingMaster;
        public string RootDomainNamingContext;

        public bool IsCallersLocalForest;      // we are called within this forest

        /// <summary>
        /// Construct new ForestInfo from the name of one of the domains in the forest
        /// </summary>
        /// <param name="forestDnsName">Any forest domain</param>
        /// <returns>ForestInfo object, null if error</returns>
        public static ForestInfo GetForest(string forestDnsName)
        {
            ForestInfo fi = new ForestInfo();

            //
            // get forest-wide LDAP info over us
            //

            string[] requestedAttributesRootDse = {"rootDomainNamingContext",
                                                      "configurationNamingContext",
                                                      "schemaNamingContext",
                                                      "dnsHostName"};
            // This connection serves every forest query below; only the local-forest check opens a
            // second one.
            using (LdapConnection ldapRoot = DirectoryUtils.GetLdapConnection(forestDnsName, ConnectionType.PlainText))
            {
                SearchRequest request = new SearchRequest();
                request.Attributes.AddRange(requestedAttributesRootDse);
                request.Scope = SearchScope.Base;
                // With this control each returned DN comes back as several ';'-separated parts
                // instead of a plain DN, which is why the values below are split.
                ExtendedDNControl en = new ExtendedDNControl(ExtendedDNFlag.StandardString);
                request.Controls.Add(en);

                SearchResponse response = (SearchResponse)ldapRoot.SendRequest(request);

                // Part 1 is taken as the plain DN here; a value without ';' would throw
                // IndexOutOfRangeException.
                fi.ConfigurationNamingContext = (response.Entries[0].Attributes["configurationNamingContext"].GetValues(typeof(string))[0] as string)
                                                    .Split(';')[1];

                fi.SchemaNamingContext = (response.Entries[0].Attributes["schemaNamingContext"].GetValues(typeof(string))[0] as string)
                                            .Split(';')[1];
                string rootDCN = response.Entries[0].Attributes["rootDomainNamingContext"].GetValues(typeof(string))[0] as string;
                // Only a value carrying a SID part has the DN at part 2; otherwise
                // RootDomainNamingContext stays null, no domain is marked as root, and ForestName
                // returns null.
                if (rootDCN.IndexOf("<SID=", StringComparison.CurrentCultureIgnoreCase) > -1)
                {
                    fi.RootDomainNamingContext = rootDCN.Split(';')[2];
                }

                // get schema master
                request = new SearchRequest();
                request.DistinguishedName = fi.SchemaNamingContext;
                request.Scope = SearchScope.Base;
                request.Attributes.Add("fSMORoleOwner");

                response = (SearchResponse)ldapRoot.SendRequest(request);
                // Stripping the prefix turns "CN=NTDS Settings,CN=DC1,CN=Servers,..." into
                // "CN=DC1,CN=Servers,...", the server object whose dNSHostName is read next.
                string schemaMaster = (response.Entries[0].Attributes["fSMORoleOwner"].GetValues(typeof(string))[0] as string)
                                            .Substring("CN=NTDS Settings,".Length);

                request = new SearchRequest();
                request.DistinguishedName = schemaMaster;
                request.Scope = SearchScope.Base;
                request.Attributes.Add("dNSHostName");

                response = (SearchResponse)ldapRoot.SendRequest(request);
                fi.SchemaNamingMaster = response.Entries[0].Attributes["dNSHostName"].GetValues(typeof(string))[0] as string;

                // now find out whether we are called in context of this forest: check for configurationNamingContext
                if (String.IsNullOrEmpty(forestDnsName))
                {
                    fi.IsCallersLocalForest = true;
                }
                else
                {
                    // request configurationNamingContext from the local forest rootDSE
                    using (LdapConnection ldapLocalRoot = DirectoryUtils.GetLdapConnection(String.Empty, ConnectionType.PlainText))
                    {
                        request = new SearchRequest();
                        request.Attributes.Add("configurationNamingContext");
                        request.Scope = SearchScope.Base;
                        en = new ExtendedDNControl(ExtendedDNFlag.StandardString);
                        request.Controls.Add(en);

                        response = (SearchResponse)ldapLocalRoot.SendRequest(request);

                        string localConfigDN = (response.Entries[0].Attributes["configurationNamingContext"].GetValues(typeof(string))[0] as string)
                                                        .Split(';')[1];
                        // Same forest means the local and target rootDSE report the same
                        // configuration context, compared without case.
                        fi.IsCallersLocalForest = String.Compare(localConfigDN, fi.ConfigurationNamingContext, StringComparison.CurrentCultureIgnoreCase) == 0;
                    }
                }

                // discover domains belonging to this forest
                request = new SearchRequest();
                request.DistinguishedName = $"cn=Partitions,{fi.ConfigurationNamingContext}";
                request.Scope = SearchScope.OneLevel;
                request.Attributes.Add("dnsRoot");
                request.Attributes.Add("nCName");
                // The filter matches systemFlags equal to exactly 3, so a crossRef with any
                // further flag bit set is not listed.
                request.Filter = "(&(objectClass=crossRef)(systemFlags=3))";

                response = (SearchResponse)ldapRoot.SendRequest(request);
                foreach (SearchResultEntry entry in response.Entries)
                {
                    DomainInfo d = new DomainInfo();
                    d.DnsName = entry.Attributes["dnsRoot"].GetValues(typeof(string))[0] as string;
                    d.dn = entry.Attributes["nCName"].GetValues(typeof(string))[0] as string;
                    // A null root context never equals a non-null dn, so in that case no domain is
                    // flagged.
                    if (String.Compare(fi.RootDomainNamingContext, d.dn, StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        d.isForestRootDomain = true;
                    }
                    fi.forestDomains.Add(d);
                }
            }
            return fi;
        }


        /// <summary>
        /// Sum up counts of domains of this forest
        /// </summary>
        public uint ManagedMachines
        {
            get
            {
                // An empty domain list sums to 0.
                return (uint)forestDomains.Sum(x => x.ManagedMachines);
            }
        }

        public uint ManagedMachinesTotal
        {
            get
            {
                return (uint)forestDomains.Sum(x => x.ManagedMachinesTotal);
            }
        }

        /// <summary>
        /// COnstruct new instance of ForestInfo
        /// </summary>
        public ForestInfo()
        {
            forestDomains = new List<DomainInfo>();
        }

        /// <summary>
        /// Get the Domain instance for the part of DN that points to the domain (that starts with dc=)
        /// </summary>
        /// <param name="dn"></param>
        /// <returns></returns>
        public DomainInfo GetDomainForDN(string dn)
        {
            // For "CN=PC1,OU=X,DC=child,DC=corp" the suffix "DC=child,DC=corp" is taken and must
            // equal a domain dn exactly, so the child domain matches rather than its parent. A
            // null dn throws here.
            int domainPartIdx = dn.IndexOf("dc=", StringComparison.CurrentCultureIgnoreCase);
            // Without any dc= part no domain can match.
            if (domainPartIdx < 0) return null;
            string domainPart = dn.Substring(domainPartIdx);
            return forestDomains.Where(x => string.Compare(x.dn, domainPart, StringComparison.CurrentCultureIgnoreCase) == 0).FirstOrDefault();
        }

        public string ForestName
        {
            get
            {
                // Null when no domain is flagged as root, for example when RootDomainNamingContext
                // was never set.
                DomainInfo d = forestDomains.Where(x => x.isForestRootDomain).FirstOrDefault();
                if (d != null) return d.DnsName;
                return null;
            }
        }

        public bool Equals(ForestInfo other)
        {
            if (other == null) return false;
            if (String.Compare(RootDomainNamingContext,other.RootDomainNamingContext,StringComparison.CurrentCultureIgnoreCase) == 0) return true;
            return false;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            ForestInfo objAsForest = obj as ForestInfo;
            if (objAsForest == null)
                return false;
            else
                return Equals(objAsForest);
        }

        public override int GetHashCode()
        {
            // Hashes without case, as Equals compares; a null root context hashes as an empty one.
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(RootDomainNamingContext ?? string.Empty);
        }

        public static bool operator ==(ForestInfo d1, ForestInfo d2)
        {
            // The object casts keep this null check from calling the overloaded operator again and
            // recursing; Object.Equals returns true only when both are null.
            if (((object)d1 == null) || ((object)d2 == null))
                return Object.Equals(d1, d2);

            return d1.Equals(d2);
        }

        public static bool operator !=(ForestInfo d1, ForestInfo d2)
        {
            if (((object)d1 == null) || ((object)d2 == null))
                return !Object.Equals(d1, d2);

            return !d1.Equals(d2);
        }
    }

}
