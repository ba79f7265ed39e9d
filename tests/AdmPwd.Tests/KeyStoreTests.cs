using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using AdmPwd.PDS.KeyStore;
using Xunit;
using Config = AdmPwd.PDS.Config;

namespace AdmPwd.Tests
{
    public class KeyStoreTests
    {
        static FileSystemKeyStore Store(string folder, bool oaep = true)
        {
            var settings = new Config.PDSFileSystemKeyStore
            {
                Path = folder, PathType = Config.PathType.Absolute, CryptoForNewKeys = Config.CryptoType.CryptoAPI, FavorOAEP = oaep,
                SupportedKeySizes = new[] { new Config.PDSKey { KeySize = 1024 } }
            };
            return new FileSystemKeyStore(settings, null);
        }

        [Fact]
        public void GeneratedKeyIsListedAndEncryptsAndDecrypts()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            var store = Store(folder);
            Assert.Equal(1u, store.GenerateKeyPair(1024));

            var key = Assert.Single(store.GetPublicKeys());
            Assert.Equal((1u, 1024, "CryptoAPI_RSA"), (key.ID, key.Size, key.Type));

            uint id = 0;
            string cipher = store.Encrypt(ref id, "P@ssw0rd!");
            Assert.Equal(1u, id);
            Assert.Equal("P@ssw0rd!", store.Decrypt(1, cipher));

            // What an agent encrypts with the published public key, the store decrypts.
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportCspBlob(Convert.FromBase64String(key.Key));
                Assert.Equal("agent", store.Decrypt(1, Convert.ToBase64String(rsa.Encrypt(Encoding.Unicode.GetBytes("agent"), true))));
                Assert.Equal("pkcs", Store(folder, false).Decrypt(1, Convert.ToBase64String(rsa.Encrypt(Encoding.Unicode.GetBytes("pkcs"), false))));
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void KeyStoreRefusesWhatItDoesNotHold()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            var store = Store(folder);
            Assert.Throws<KeyStoreException>(() => store.GenerateKeyPair(2048));
            uint none = 0;
            Assert.Throws<KeyStoreException>(() => store.Encrypt(ref none, "x"));

            store.GenerateKeyPair(1024);
            uint unknown = 7;
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => store.Encrypt(ref unknown, "x"));
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => store.Decrypt(7, "AAAA"));

            // A key file that is not a key is left out of the list and refused by id.
            File.WriteAllText(Path.Combine(folder, "2.key"), "not a key\n");
            File.WriteAllText(Path.Combine(folder, "3.key"), Convert.ToBase64String(new byte[] { 3, 0, 0, 0, 1, 2, 3 }) + "\n");
            Assert.Equal(new[] { 1u }, store.GetPublicKeys().ConvertAll(k => k.ID));
            Assert.Throws<KeyStoreException>(() => store.GetPublicKey(2));
            Assert.Throws<KeyStoreException>(() => store.Decrypt(3, "AAAA"));
            Assert.Equal(4u, store.GenerateKeyPair(1024));
            Directory.Delete(folder, true);
        }
    }
}
