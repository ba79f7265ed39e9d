/*
 * Cmdlet that looks up the schemaIDGuid of the password, timestamp and password-history attributes
 * in the forest schema and writes one AdmPwdSchemaAttribute per match. It first resolves the
 * forest with ForestInfo.GetForest, then queries the schema master over one connection. A single
 * request is reused, and only its filter changes for each attribute name. A name with no match in
 * the schema produces no output.
 */
using System;
using System.DirectoryServices.Protocols;
using System.Management.Automation;
using AdmPwd.Types;
using AdmPwd.Utils;

namespace AdmPwd.PS.Cmdlets
{
    [Cmdlet(VerbsCommon.Get, "AdmPwdADSchema")]
    public class GetADSchema : Cmdlet
    {
        /// <summary>
        /// Left empty, the value reaches GetLdapConnection as null, so the locator chooses the
        /// server.
        /// </summary>
        [Parameter(Mandatory = false, Position = 0, ValueFromPipeline = false)]
        public string ForestDnsName = string.Empty;

        protected override void ProcessRecord()
        {
            var forest = ForestInfo.GetForest(ForestDnsName);
            var schemaAttributes = new string[] {
                Constants.TimestampAttributeName, 
                Constants.PasswordAttributeName,
                Constants.PasswordHistoryAttributeName
            };
            var attributesToReturn = new string[] { "schemaIDGuid" };
            using (var conn = DirectoryUtils.GetLdapConnection(forest.SchemaNamingMaster, ConnectionType.LDAP))
            {
                var request = new SearchRequest();
                request.DistinguishedName = forest.SchemaNamingContext;
                request.Scope = SearchScope.Subtree;
                request.Attributes.AddRange(attributesToReturn);


                foreach (var attr in schemaAttributes)
                {
                    request.Filter = string.Format("(&(objectClass=attributeSchema)(ldapDisplayName={0}))", attr);
                    var response = conn.SendRequest(request) as SearchResponse;

                    foreach (SearchResultEntry entry in response.Entries)
                    {
                        var obj = new AdmPwdSchemaAttribute();
                        obj.AttributeName = attr;
                        foreach (string attrID in entry.Attributes.AttributeNames)
                        {
                            // The comparison is case-sensitive, so only the lower-case name
                            // matches. Guid(byte[]) requires exactly 16 bytes and throws
                            // otherwise.
                            if (attrID == "schemaidguid")
                            {
                                var bytes = entry.Attributes[attrID].GetValues(typeof(byte[]))[0] as byte[];
                                obj.SchemaIDGuid = new Guid(bytes);
                            }
                        }
                        WriteObject(obj);
                    }
                }
            }
        }
    }
}
