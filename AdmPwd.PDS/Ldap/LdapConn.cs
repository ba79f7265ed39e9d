/*
 * Builds an LDAP connection to a named server, or to the default locator when no name is given.
 * When the configuration has a forest with that DNS name and a key id above zero, it connects with
 * that forest's stored credentials.
 */
using System.Net;
using System.DirectoryServices.Protocols;
using System.Linq;

using AdmPwd.PDS.KeyStore;
using AdmPwd.PDS.Config;
using AdmPwd.Utils;

namespace AdmPwd.PDS.Ldap
{
  public class LdapConn
  {
    public static LdapConnection GetLdapConnection(string serverName, ConnectionType type)
    {
      LdapConnection conn = null;
      if (string.IsNullOrEmpty(serverName))
      {
        conn = new LdapConnection(new LdapDirectoryIdentifier((string)null, (int)type));
      }
      else
      {
        PDSForest configForest = PDSConfigurationManager.Instance.ConfigPDS.SupportedForests.FirstOrDefault(f => serverName.Equals(f.DnsName, System.StringComparison.CurrentCultureIgnoreCase));
        if (configForest != null && configForest.KeyId > 0)
        {
          IKeyStore ks = KeyStoreProvider.Instance;
          // The stored password is decrypted by the shared key store, using the forest's key id.
          string password = ks.Decrypt(configForest.KeyId, configForest.Password);
          NetworkCredential credentials = null;
          // A user given as domain\name is split into domain and user name; otherwise the name is
          // sent without a domain.
          if (configForest.User.Contains('\\'))
          {
            string[] userArray = configForest.User.Split('\\');
            credentials = new NetworkCredential(userArray[1], password, userArray[0]);
          }
          else
          {
            credentials = new NetworkCredential(configForest.User, password);
          }

          conn = new LdapConnection(new LdapDirectoryIdentifier(serverName, (int)type), credentials);
        }
        else
        {
          conn = new LdapConnection(new LdapDirectoryIdentifier(serverName, (int)type));
        }
      }
      // Plain LDAP connections ask the locator for a writable domain controller.
      if (type == ConnectionType.LDAP)
      {
        conn.SessionOptions.LocatorFlag |= LocatorFlags.WriteableRequired;
      }
      return conn;
    }
  }
}
