/*
 * Reads a forest's naming contexts and the DNS host name of its schema master over LDAP, and gives
 * forests value equality by root domain naming context. GetForest makes three base-scope reads on
 * one connection, and each read feeds the next. The root DSE gives the naming contexts, the schema
 * context's fSMORoleOwner gives the master's NTDS Settings DN, and that server object gives
 * dNSHostName. Equals, GetHashCode and both operators compare only RootDomainNamingContext,
 * ignoring case under the current culture, so the other fields play no part in equality.
 */
using System;
using System.DirectoryServices.Protocols;
using AdmPwd.Utils;

namespace AdmPwd.PS.Cmdlets
{
    /// <summary>
    /// Collection of forest information needed to manage LAPS
    /// </summary>
    public class ForestInfo : IEquatable<ForestInfo>
    {
        /// <summary>
        /// Distinguished name of Configuration naming context
        /// </summary>
        public string ConfigurationNamingContext;

        /// <summary>
        /// Distinguished name of Schema naming context
        /// </summary>
        public string SchemaNamingContext;

        /// <summary>
        /// Server name of DC holding global schema flexible single master operation (FSMO)
        /// </summary>
        public string SchemaNamingMaster;

        /// <summary>
        /// Distinguished name of root domain naming context
        /// </summary>
        public string RootDomainNamingContext;

        /// <summary>
        /// An empty or null forestDnsName reaches GetLdapConnection as null, so the locator picks a
        /// writable server itself. Each read takes Entries[0] and value [0] without checks, so a
        /// missing entry or attribute throws.
        /// </summary>
        public static ForestInfo GetForest(string forestDnsName)
        {
            var forest = new ForestInfo();
            var attrsToReturn = new string[] { "rootDomainNamingContext", "configurationNamingContext", "schemaNamingContext", "dnsHostName" };

            using (var conn = DirectoryUtils.GetLdapConnection(forestDnsName, ConnectionType.LDAP))
            {
                // Retrieve Configuration Naming Context
                var request = new SearchRequest();
                // No DistinguishedName is set, so this base search reads the root DSE, where the
                // naming contexts are published.
                request.Attributes.AddRange(attrsToReturn);
                request.Scope = System.DirectoryServices.Protocols.SearchScope.Base;
                var response = (SearchResponse)conn.SendRequest(request);
                forest.ConfigurationNamingContext = response.Entries[0].Attributes["configurationNamingContext"].GetValues(typeof(string))[0] as string;
                forest.SchemaNamingContext = response.Entries[0].Attributes["schemaNamingContext"].GetValues(typeof(string))[0] as string;
                forest.RootDomainNamingContext = response.Entries[0].Attributes["rootDomainNamingContext"].GetValues(typeof(string))[0] as string;

                request = new SearchRequest();
                request.DistinguishedName = forest.SchemaNamingContext;
                request.Scope = SearchScope.Base;
                request.Attributes.Add("fSMORoleOwner");
                response = (SearchResponse)conn.SendRequest(request);
                // fSMORoleOwner holds the DN of the master's NTDS Settings object. Dropping the
                // first 17 characters leaves its parent server object, which carries dNSHostName:
                // CN=NTDS Settings,CN=DC1,CN=Servers,... becomes CN=DC1,CN=Servers,...
                var serverDn = (response.Entries[0].Attributes["fSMORoleOwner"].GetValues(typeof(string))[0] as string).Substring("CN=NTDS Settings,".Length);

                request = new SearchRequest();
                request.DistinguishedName = serverDn;
                request.Scope = SearchScope.Base;
                request.Attributes.Add("dNSHostName");
                response = (SearchResponse)conn.SendRequest(request);
                forest.SchemaNamingMaster = response.Entries[0].Attributes["dNSHostName"].GetValues(typeof(string))[0] as string;
            }
            return forest;
        }

        /// <summary>
        /// Returns false for null; otherwise the two are equal exactly when the root domain naming
        /// contexts match ignoring case, so DC=A,DC=B equals dc=a,dc=b.
        /// </summary>
        public bool Equals(ForestInfo other)
        {
            if (other == null) return false;
            if(string.Compare(RootDomainNamingContext, other.RootDomainNamingContext, StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                return true;
            }
            return false;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            ForestInfo otherForest = obj as ForestInfo;
            if (otherForest == null)
                return false;
            else
                return Equals(otherForest);
        }

        public override int GetHashCode()
        {
            // Hashes without case, as Equals compares. A null root context throws here.
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(RootDomainNamingContext);
        }

        /// <summary>
        /// The casts to object keep this operator from calling itself. When either side is null,
        /// Object.Equals makes two nulls equal and one null unequal.
        /// </summary>
        public static bool operator ==(ForestInfo d1, ForestInfo d2)
        {
            if (((object)d1) == null || ((object)d2) == null)
                return Object.Equals(d1, d2);

            return d1.Equals(d2);
        }

        public static bool operator !=(ForestInfo d1, ForestInfo d2)
        {
            if (((object)d1) == null || ((object)d2) == null)
                return !Object.Equals(d1, d2);

            return !(d1.Equals(d2));
        }
    }    
}
