using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace AdmPwd.PDS.KeyStore
{
  /// <summary>
  /// Keeps each key pair as a KeyContainer file named after its id ("1.key", "2.key", ...) in
  /// the folder the settings name; a relative folder lies beside the settings file. Passwords are
  /// UTF-16 text, RSA-encrypted (OAEP when FavorOAEP is set, else PKCS#1 v1.5) and Base64-encoded.
  /// </summary>
  public class FileSystemKeyStore : IKeyStore
  {
    protected Config.PDSFileSystemKeyStore settings;
    protected string folder;

    public FileSystemKeyStore() : this(Config.PDS.Instance.FileSystemKeyStore, Path.GetDirectoryName(Config.PDS.Instance.FileName))
    {
    }

    public FileSystemKeyStore(Config.PDSFileSystemKeyStore settings, string settingsFolder)
    {
      this.settings = settings;
      this.folder = settings.PathType == Config.PathType.Relative ? Path.Combine(settingsFolder, settings.Path) : settings.Path;
    }

    public List<int> SupportedKeySizes
    {
      get { return settings.SupportedKeySizes.Select(x => x.KeySize).ToList(); }
    }

    /// <summary>
    /// The file store has a single functionality level.
    /// </summary>
    public void Initialize(Int32 FunctionalityLevel)
    {
    }

    protected string KeyFile(UInt32 keyID)
    {
      return Path.Combine(folder, keyID + ".key");
    }

    protected IEnumerable<UInt32> KeyIds()
    {
      if (!Directory.Exists(folder)) return new UInt32[0];
      UInt32 id;
      return Directory.GetFiles(folder, "*.key").Select(f => UInt32.TryParse(Path.GetFileNameWithoutExtension(f), out id) ? id : 0).Where(x => x > 0).OrderBy(x => x).ToList();
    }

    protected KeyContainer LoadKey(UInt32 keyID)
    {
      // AdmPwdPds reports a KeyNotFoundException as a key id the store lacks.
      if (!File.Exists(KeyFile(keyID))) throw new KeyNotFoundException($"Key not found: {keyID}");
      KeyContainer key = null;
      try
      {
        key = KeyContainer.Load(KeyFile(keyID));
      }
      catch (FormatException) { }
      catch (ArgumentException) { }
      if (key == null || key.Type == KeyType.Invalid) throw new KeyStoreException($"Key file does not hold a valid key: {KeyFile(keyID)}");
      return key;
    }

    protected static RSA GetRsa(KeyContainer key)
    {
      if (key.Type == KeyType.CNG_RSA) return new RSACng(CngKey.Import(key.key, CngKeyBlobFormat.GenericPrivateBlob));
      RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
      rsa.ImportCspBlob(key.key);
      return rsa;
    }

    protected RSAEncryptionPadding Padding
    {
      get { return settings.FavorOAEP ? RSAEncryptionPadding.OaepSHA1 : RSAEncryptionPadding.Pkcs1; }
    }

    /// <summary>
    /// Keys that cannot be read are left out of the list.
    /// </summary>
    public List<KeyData> GetPublicKeys()
    {
      List<KeyData> keys = new List<KeyData>();
      foreach (UInt32 id in KeyIds())
      {
        try
        {
          keys.Add(GetPublicKey(id));
        }
        catch (KeyStoreException) { }
      }
      return keys;
    }

    public KeyData GetPublicKey(UInt32 KeyID)
    {
      KeyContainer key = LoadKey(KeyID);
      byte[] publicKey;
      using (RSA rsa = GetRsa(key))
      {
        publicKey = rsa is RSACng ? ((RSACng)rsa).Key.Export(CngKeyBlobFormat.GenericPublicBlob) : ((RSACryptoServiceProvider)rsa).ExportCspBlob(false);
      }
      return new KeyData() { ID = key.Id, Type = key.Type.ToString(), Size = key.KeySize, Key = Convert.ToBase64String(publicKey) };
    }

    /// <summary>
    /// Key id 0 means the newest key; keyID then returns the id used.
    /// </summary>
    public String Encrypt(ref UInt32 keyID, String PlainTextPwd)
    {
      if (keyID == 0) keyID = KeyIds().LastOrDefault();
      if (keyID == 0) throw new KeyStoreException("No key to encrypt with");
      using (RSA rsa = GetRsa(LoadKey(keyID)))
      {
        return Convert.ToBase64String(rsa.Encrypt(Encoding.Unicode.GetBytes(PlainTextPwd), Padding));
      }
    }

    public String Decrypt(UInt32 keyID, String EncryptedPwd)
    {
      using (RSA rsa = GetRsa(LoadKey(keyID)))
      {
        return Encoding.Unicode.GetString(rsa.Decrypt(Convert.FromBase64String(EncryptedPwd), Padding));
      }
    }

    /// <summary>
    /// Keys are numbered from 1, one above the highest id in the folder.
    /// </summary>
    public UInt32 GenerateKeyPair(Int32 KeySize)
    {
      if (!SupportedKeySizes.Contains(KeySize)) throw new KeyStoreException($"Unsupported key size: {KeySize}");
      byte[] blob;
      if (settings.CryptoForNewKeys == Config.CryptoType.CNG)
      {
        CngKeyCreationParameters parms = new CngKeyCreationParameters() { ExportPolicy = CngExportPolicies.AllowPlaintextExport };
        parms.Parameters.Add(new CngProperty("Length", BitConverter.GetBytes(KeySize), CngPropertyOptions.None));
        using (CngKey key = CngKey.Create(CngAlgorithm.Rsa, null, parms))
        {
          blob = key.Export(CngKeyBlobFormat.GenericPrivateBlob);
        }
      }
      else
      {
        using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(KeySize))
        {
          blob = rsa.ExportCspBlob(true);
        }
      }
      Directory.CreateDirectory(folder);
      KeyContainer container = new KeyContainer(KeyIds().LastOrDefault() + 1, blob);
      container.Save(KeyFile(container.Id));
      return container.Id;
    }
  }
}
