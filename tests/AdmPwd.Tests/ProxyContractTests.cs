/*
 * Checks that each management data contract survives a trip to the client proxy type of the same
 * name and back. AssertRoundTrip serializes a service object, reads it as the proxy type and
 * writes it again with a serializer that ignores extension data. It then reads the result back as
 * the service type and compares the XML of the start and the end. Xml serializes both sides the
 * same way, so equal members give equal text.
 */
using System.IO;
using System.Runtime.Serialization;
using AdmPwd.PDS;
using Xunit;

namespace AdmPwd.Tests
{
    // Each service data contract goes to the client proxy class of the same name and back with
    // DataContractSerializer; the client side drops what it does not know (no extension data), so a
    // name, namespace or member that differs loses the value or fails to read.
    public class ProxyContractTests
    {
        /// <summary>
        /// Compares objects by their serialized text, which covers every data member without
        /// relying on Equals.
        /// </summary>
        static string Xml(object o)
        {
            var s = new MemoryStream();
            new DataContractSerializer(o.GetType()).WriteObject(s, o);
            return System.Text.Encoding.UTF8.GetString(s.ToArray());
        }

        static void AssertRoundTrip(string proxyNamespace, object service)
        {
            // Looks the proxy class up by name in the assembly holding PdsWrapper; the final true
            // makes a missing class throw instead of returning null.
            var clientType = typeof(AdmPwd.PDSUtils.PdsWrapper).Assembly.GetType(proxyNamespace + "." + service.GetType().Name, true);
            var s = new MemoryStream();
            new DataContractSerializer(service.GetType()).WriteObject(s, service);
            s.Position = 0;
            var client = new DataContractSerializer(clientType).ReadObject(s);
            s = new MemoryStream();
            // Arguments: no known types, no item limit, extension data ignored, no object
            // references and no surrogate. Ignoring extension data is what turns an unmapped
            // member into a visible difference.
            new DataContractSerializer(clientType, null, int.MaxValue, true, false, null).WriteObject(s, client);
            s.Position = 0;
            Assert.Equal(Xml(service), Xml(new DataContractSerializer(service.GetType()).ReadObject(s)));
        }

        [Fact]
        public void ManagementContractsMatchService()
        {
            // Requests and responses are mixed here; each needs a proxy class with the same name
            // in the one proxy namespace passed below.
            foreach (var o in new object[]
            {
                new SupportedForest { ForestName = "corp.example", User = "CORP\\pds", Password = "pw", KeyId = 3 },
                new SidMapping { PrimarySid = "S-1-5-21-1-2-3-500", MappedSid = "S-1-5-21-4-5-6-512", Description = "d" },
                new SetSidMappingRequest { PrimarySid = "S-1-5-21-1-2-3-500", MappedSid = "S-1-5-32-544", Description = "d" },
                new RemoveSupportedForestRequest { DnsName = "corp.example" },
                new AddMandatoryGroupRequest { MandatoryGroupSid = "S-1-5-32-544" },
                new RemoveManagedAccountsContainerRequest { DN = "OU=Managed,DC=corp,DC=example" },
                new AddAutodiscoverDomainRequest { Domain = "corp.example" },
                new TransferPdsAdminRoleRequest { NewRoleHolder = "CORP\\PDS Admins" },
                new UpdateLicenseFileRequest { Path = "/tmp/license.xml" },
                new UpdateDnsParametersRequest { UnregisterOnShutdown = true, RegistrationInterval = 300, Priority = 5, Weight = 7, Ttl = 600 },
                new UpdateAccessControlParametersRequest { HonorFullControlPermission = true, HonorAllExtendedRightsPermission = false, MandatoryGroups = new[] { "S-1-5-32-544" } },
                new GetAccessControlParametersResponse { HonorLocalGroupsFromRemoteComputerDomain = true, MandatoryGroups = new[] { "S-1-5-32-544" } },
                new UpdateManagedAccountsParametersRequest { ManagementInterval = 60 },
                new GetManagedAccountsParametersResponse { ManagementInterval = 60 },
            })
            {
                AssertRoundTrip("AdmPwd.PDSUtils.PdsManagementProxy", o);
            }
        }
    }
}
