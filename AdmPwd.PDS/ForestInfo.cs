/*
 * Describes one Active Directory forest as read over LDAP. GetForest reads the naming contexts
 * from the rootDSE and follows the schema FSMO role owner to the schema master's host name. It
 * then decides whether the forest is the caller's own and lists the forest's domains from the
 * crossRef objects under the Partitions container. The resulting domain list serves DN-to-domain
 * lookups and the machine and account totals that DomainMap sums. Two instances are equal when
 * their root domain naming contexts match without case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.DirectoryServices.Protocols;
using AdmPwd.PDS.Ldap;
using AdmPwd.Utils;

namespace AdmPwd.PDS
{
    public class ForestInfo : IEquatable<ForestInfo>
    {
        /// <summary>
        /// Filled only by GetForest. The filter systemFlags=3 selects the crossRefs of domain
        /// partitions, and each one becomes one entry.
        /// </summary>
        public List<DomainInfo> forestDomains;
        public string ConfigurationNamingContext;
        public string SchemaNamingContext;
        public string SchemaNamingMaster;
        /// <summary>
        /// Stays null unless the raw rootDSE value contained a SID part. In that case no domain is
        /// flagged as root, and ForestName returns null.
        /// </summary>
        public string RootDomainNamingContext;
        public bool IsCallersLocalForest;
        public uint ManagedMachines
        {
            get
            {
                return (uint)this.forestDomains.Sum(x => x.ManagedMachines);
            }
        }

        public uint ManagedMachinesTotal
        {
            get
            {
                return (uint)this.forestDomains.Sum(x => x.ManagedMachinesTotal);
            }
        }

        public uint ManagedAccounts
        {
            get
            {
                return (uint)this.forestDomains.Sum(x => x.ManagedUserAccounts);
            }
        }
        public ForestInfo()
        {
            forestDomains = new List<DomainInfo>();
        }
        /// <summary>
        /// Exceptions from the LDAP calls, and from missing entries or attributes, propagate to the
        /// caller; DomainMap.Load logs them. An empty forestDnsName marks the result as the
        /// caller's local forest without a second query.
        /// </summary>
        public static ForestInfo GetForest(string forestDnsName)
        {
            ForestInfo fi = new ForestInfo();
            string[] rootDseAttributes = { "rootDomainNamingContext", "configurationNamingContext", "schemaNamingContext", "dnsHostName" };
            using (LdapConnection connection = LdapConn.GetLdapConnection(forestDnsName, ConnectionType.LDAP))
            {
                SearchRequest request = new SearchRequest();
                request.Attributes.AddRange(rootDseAttributes);
                request.Scope = SearchScope.Base;
                // The extended DN control returns DN values as <GUID=...>;<SID=...>;DN. The splits
                // below therefore pick the plain DN by position: index 1 for the configuration and
                // schema contexts, which carry no SID part, and index 2 for the root domain
                // context, which does.
                ExtendedDNControl edc = new ExtendedDNControl(ExtendedDNFlag.StandardString);

                request.Controls.Add(edc);
                SearchResponse response = (SearchResponse)connection.SendRequest(request);

                fi.ConfigurationNamingContext = (response.Entries[0].Attributes["configurationNamingContext"].GetValues(typeof(string))[0] as string).Split(new char[] { ';' })[1];
                fi.SchemaNamingContext = (response.Entries[0].Attributes["schemaNamingContext"].GetValues(typeof(string))[0] as string).Split(new char[] { ';' })[1];

                string rawRootDomainNamingContext = (response.Entries[0].Attributes["rootDomainNamingContext"].GetValues(typeof(string))[0] as string);
                if (rawRootDomainNamingContext.IndexOf("<SID=", StringComparison.CurrentCultureIgnoreCase) > -1)
                    fi.RootDomainNamingContext = rawRootDomainNamingContext.Split(new char[] { ';' })[2];

                request = new SearchRequest();
                request.DistinguishedName = fi.SchemaNamingContext;
                request.Scope = SearchScope.Base;
                request.Attributes.Add("fSMORoleOwner");
                response = (SearchResponse)connection.SendRequest(request);
                // fSMORoleOwner names the NTDS Settings object of the schema master. Cutting the
                // fixed prefix turns CN=NTDS Settings,CN=DC1,CN=Servers,... into
                // CN=DC1,CN=Servers,..., the server object that holds dNSHostName.
                string schemaMaster = ((string)response.Entries[0].Attributes["fSMORoleOwner"].GetValues(typeof(string))[0]).Substring("CN=NTDS Settings,".Length);
                request = new SearchRequest();
                request.DistinguishedName = schemaMaster;
                request.Scope = SearchScope.Base;
                request.Attributes.Add("dNSHostName");
                response = (SearchResponse)connection.SendRequest(request);
                fi.SchemaNamingMaster = response.Entries[0].Attributes["dNSHostName"].GetValues(typeof(string))[0] as string;

                if (String.IsNullOrEmpty(forestDnsName))
                    fi.IsCallersLocalForest = true;
                else
                {
                    // For a named forest, reads the caller's own rootDSE and compares
                    // configuration naming contexts, since each forest has exactly one
                    // configuration partition.
                    using (LdapConnection localConnection = LdapConn.GetLdapConnection(String.Empty, ConnectionType.LDAP))
                    {
                        request = new SearchRequest();
                        request.Attributes.Add("configurationNamingContext");
                        request.Scope = SearchScope.Base;
                        edc = new ExtendedDNControl(ExtendedDNFlag.StandardString);
                        request.Controls.Add(edc);
                        response = (SearchResponse)localConnection.SendRequest(request);
                        string localForestConfigurationNamingContext = (response.Entries[0].Attributes["configurationNamingContext"].GetValues(typeof(string))[0] as string).Split(new char[] { ';' })[1];
                        fi.IsCallersLocalForest = (string.Compare(localForestConfigurationNamingContext, fi.ConfigurationNamingContext, StringComparison.CurrentCultureIgnoreCase) == 0);
                    }
                }

                SearchRequest query = new SearchRequest()
                {
                    DistinguishedName = $"cn=Partitions,{fi.ConfigurationNamingContext}",
                    Scope = SearchScope.OneLevel,
                    Filter = "(&(objectClass=crossRef)(systemFlags=3))"
                };
                query.Attributes.Add("dnsRoot");
                query.Attributes.Add("nCName");
                response = (SearchResponse)connection.SendRequest(query);
                foreach (SearchResultEntry domainEntry in response.Entries)
                {
                    DomainInfo di = new DomainInfo()
                    {
                        DnsName = domainEntry.Attributes["dnsRoot"].GetValues(typeof(string))[0] as string,
                        dn = domainEntry.Attributes["nCName"].GetValues(typeof(string))[0] as string
                    };

                    // When RootDomainNamingContext is null, String.Compare against any non-null dn
                    // is nonzero, so no domain gets marked as the forest root.
                    if (String.Compare(fi.RootDomainNamingContext, di.dn, StringComparison.CurrentCultureIgnoreCase)==0)
                        di.isForestRootDomain = true;

                    fi.forestDomains.Add(di);
                }
            }
            return fi;
        }

        public DomainInfo GetDomainForDN(string dn)
        {
            // Takes everything from the first dc= onward and matches it exactly against each
            // domain DN. For example, CN=PC1,OU=Sales,DC=corp,DC=example,DC=com yields
            // DC=corp,DC=example,DC=com. A DN containing no dc= returns null.
            int dcStart = dn.IndexOf("dc=", StringComparison.CurrentCultureIgnoreCase);
            if (dcStart < 0)
                return null;
            string domainPart = dn.Substring(dcStart);

            return this.forestDomains.Where(x => String.Compare(x.dn, domainPart, StringComparison.CurrentCultureIgnoreCase)==0).FirstOrDefault();
        }

        public string ForestName
        {
            get
            {
                DomainInfo rootDomainInfo = this.forestDomains.Where(x => x.isForestRootDomain).FirstOrDefault();
                return rootDomainInfo == null ? null : rootDomainInfo.DnsName;
            }
        }

        public  bool Equals(ForestInfo other)
        {
            if (other == null)
                return false;
            // Two forests whose root contexts are both null compare equal, because String.Compare
            // treats two nulls as equal.
            if (String.Compare(RootDomainNamingContext, other.RootDomainNamingContext, StringComparison.CurrentCultureIgnoreCase)==0)
                return true;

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
            // Hashes without case, as Equals compares. Throws when RootDomainNamingContext is null,
            // for example when the root DN had no SID.
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(RootDomainNamingContext);
        }
        public static bool operator ==(ForestInfo d1, ForestInfo d2)
        {
            // Casting to object avoids calling this operator recursively. When either side is
            // null, Object.Equals returns true only if both are null.
            if ((object)d1 == null || (object)d2 == null)
            {
                return Object.Equals(d1, d2);
            }

            return d1.Equals(d2);
        }

        public static bool operator !=(ForestInfo d1, ForestInfo d2)
        {
            if ((object)d1 == null || (object)d2 == null)
            {
                return !Object.Equals(d1, d2);
            }

            return !(d1.Equals(d2));
        }
    }
}
