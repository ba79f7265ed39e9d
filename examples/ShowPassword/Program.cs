// Example of the client library: lists the PDS instances it finds (the registry's PDSList, else the
// SRV records of the machine's DNS domain) and prints one computer's local administrator password
// as the service decrypts it. Usage: mono ShowPassword.exe <computer name>
using System;
using AdmPwd.PDSUtils;
using AdmPwd.Types;

namespace ShowPassword
{
    class Program
    {
        static void Main(string[] args)
        {
            foreach (var pds in PdsWrapper.GetPDS())
                Console.WriteLine("PDS {0}:{1} (priority {2}, weight {3})", pds.Host, pds.Port, pds.Priority, pds.Weight);

            var info = PdsWrapper.GetPassword(null, args[0], IdentityType.LocalComputerAdmin, false, false);
            Console.WriteLine("{0}: {1} (expires {2:u})", info.DistinguishedName, info.Password, info.ExpirationTimestamp);
        }
    }
}
