/*
 * Holds an RSA key blob under a numeric id, finds out whether the blob is a CNG or a CryptoAPI
 * private key and its size, and stores id and key as one Base64 line in a file. Both constructors
 * call GetKeyDetails, which sets Type and KeySize. rawData writes a 4-byte id followed by the key
 * bytes, the layout the byte-array constructor reads back.
 */
using System;
using System.IO;
using System.Text;

namespace AdmPwd.PDS.KeyStore
{
  public class KeyContainer
  {
    public UInt32 Id;
    public byte[] key;
    public KeyType Type;
    /// <summary>
    /// Stays -1 when the blob imports as neither key kind.
    /// </summary>
    public Int32 KeySize = -1;

    /// <summary>
    /// Tries a CNG generic private blob first. If that throws a cryptographic or not-implemented
    /// exception, it retries as a CryptoAPI blob in the machine key store and marks the key Invalid
    /// if that fails too.
    /// </summary>
    protected void GetKeyDetails()
    {
      try
      {
        using (System.Security.Cryptography.CngKey cngRsaKey = System.Security.Cryptography.CngKey.Import(this.key, System.Security.Cryptography.CngKeyBlobFormat.GenericPrivateBlob))
        {
          this.Type = KeyType.CNG_RSA;
          this.KeySize = cngRsaKey.KeySize;
        }
      }
      catch (Exception ex) when (ex is System.Security.Cryptography.CryptographicException || ex is NotImplementedException)
      {
        try
        {
          System.Security.Cryptography.CspParameters parms = new System.Security.Cryptography.CspParameters();
          parms.Flags = System.Security.Cryptography.CspProviderFlags.UseMachineKeyStore;

          using (System.Security.Cryptography.RSACryptoServiceProvider cspRsaKey = new System.Security.Cryptography.RSACryptoServiceProvider(parms))
          {
            cspRsaKey.ImportCspBlob(this.key);
            this.Type = KeyType.CryptoAPI_RSA;
            this.KeySize = cspRsaKey.KeySize;
          }
        }
        catch (System.Security.Cryptography.CryptographicException)
        {
          this.Type = KeyType.Invalid;
        }
      }
    }

    public byte[] rawData()
    {
      // BitConverter uses the machine's byte order; on little-endian hardware id 5 becomes 05 00
      // 00 00.
      byte[] id = BitConverter.GetBytes(Id);
      byte[] raw = new byte[id.Length + key.Length];

      System.Buffer.BlockCopy(id, 0, raw, 0, id.Length);
      System.Buffer.BlockCopy(key, 0, raw, id.Length, key.Length);

      return raw;
    }

    public KeyContainer(UInt32 id, byte[] key)
    {
      this.Id = id;
      this.key = key;
      GetKeyDetails();
    }

    public KeyContainer(byte[] data)
    {
      byte[] id = new byte[4];
      System.Buffer.BlockCopy(data, 0, id, 0, 4);
      this.Id = BitConverter.ToUInt32(id, 0);

      // The key is every byte after the first four; input shorter than 4 bytes makes the copy
      // above throw.
      this.key = new byte[data.Length - id.Length];
      System.Buffer.BlockCopy(data, id.Length, this.key, 0, data.Length - id.Length);
      GetKeyDetails();
    }

    public override string ToString()
    {
      return Convert.ToBase64String(this.rawData());
    }

    public static KeyContainer Load(string KeyFile)
    {
      using (FileStream fs = new FileStream(KeyFile, FileMode.Open))
      {
        using (StreamReader reader = new StreamReader(fs, Encoding.UTF8))
        {
          // Only the first line of the file is read and decoded.
          KeyContainer res = new KeyContainer(Convert.FromBase64String(reader.ReadLine()));
          reader.Close();
          fs.Close();
          return res;
        }
      }
    }

    public void Save(string KeyFile)
    {
      using (FileStream fs = new FileStream(KeyFile, FileMode.Create))
      {
        using (StreamWriter writer = new StreamWriter(fs, Encoding.UTF8))
        {
          writer.WriteLine(this.ToString());
          writer.Flush();
          writer.Close();
          fs.Close();
        }
      }
    }
  }
}
