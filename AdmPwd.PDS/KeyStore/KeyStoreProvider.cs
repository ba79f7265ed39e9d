/*
 * Creates one key store per process when the class is first used, instantiating the assembly and
 * type named in the PDS configuration and sharing it through Instance.
 */
using AdmPwd.PDS.Config;
using AdmPwd.PDS.Logging;
using System;

namespace AdmPwd.PDS.KeyStore
{
  public class KeyStoreProvider
  {
    public static IKeyStore Instance
    {
      get
      {
        return _keyStore;
      }
    }

    protected static IKeyStore GetInstance()
    {
      PDSConfigurationManager configManager = PDSConfigurationManager.Instance;

      IKeyStore keyStore = Activator.CreateInstance(configManager.ConfigPDS.KeyStore.Assembly, configManager.ConfigPDS.KeyStore.TypeName).Unwrap() as IKeyStore;

      // Initialize is called only for this one type name, compared case-insensitively. It gets a
      // hardware library when the license names that key store and a software library otherwise.
      // Other key stores are returned without an Initialize call here.
      if (string.Compare(configManager.ConfigPDS.KeyStore.TypeName, "AdmPwd.PDS.KeyStores.CryptomathicCSGKeyStore", StringComparison.CurrentCultureIgnoreCase) == 0)
      {
        if (LicenseData.Instance.KeyStore.KeyStoreType == LicensedKeyStoreType.CryptomathicCSGKeyStore)
        {
          keyStore.Initialize((int)IKeyStore.InitializationParameters.EncryptionLibraryType.SECURITY_WORLD_HSM);
          EVENTLOG_PUBLISHER.EventWrite_EVENT_LIC_ADDON_VALIDATED("KeyStore", configManager.ConfigPDS.KeyStore.TypeName);
        }
        else
        {
          keyStore.Initialize((int)IKeyStore.InitializationParameters.EncryptionLibraryType.SOFTWARE_ENCRYPTION_LIB);
          EVENTLOG_PUBLISHER.EventWrite_EVENT_LIC_ADDON_NOT_VALIDATED("KeyStore", configManager.ConfigPDS.KeyStore.TypeName);
        }
      }

      return keyStore;
    }

    protected static IKeyStore _keyStore = GetInstance();
  }
}
