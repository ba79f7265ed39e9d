/*
 * Packs a numeric key identifier and key bytes into one byte array, stores it as a single Base64
 * text line in a file, and restores it from such a file. Save writes ToString, which encodes
 * rawData; Load decodes the first line and hands the bytes to the byte-array constructor. A round
 * trip relies on both ends using the same BitConverter byte order.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace AdmPwd.PDS.KeyStore
{
    public class KeyData
    {
        public uint Id;
        public byte[] key;


        /// <summary>
        /// Layout is the 4 bytes of Id in machine byte order, then key; e.g. Id 1 with a 2-byte key
        /// gives 6 bytes, 01 00 00 00 then the key on little-endian.
        /// </summary>
        public byte[] rawData()
        {
            byte[] keyIdBytes = BitConverter.GetBytes(Id);
            byte[] data = new byte[keyIdBytes.Length + key.Length];
            Buffer.BlockCopy(keyIdBytes, 0, data, 0, keyIdBytes.Length);
            Buffer.BlockCopy(key, 0, data, keyIdBytes.Length, key.Length);

            return data;
        }

        public KeyData(UInt32 id, byte[] key)
        {
            this.Id = id;
            this.key = key;
        }

        /// <summary>
        /// Inverse of rawData: the first 4 bytes become Id and the rest become key, so exactly 4
        /// bytes yields an empty key and fewer makes BlockCopy throw.
        /// </summary>
        public KeyData(byte[] data)
        {
            byte[] keyIdBytes = new byte[4];
            Buffer.BlockCopy(data, 0, keyIdBytes, 0, 4);
            this.Id = BitConverter.ToUInt32(keyIdBytes, 0);

            this.key = new byte[data.Length - keyIdBytes.Length];
            Buffer.BlockCopy(data, keyIdBytes.Length, this.key, 0, data.Length - keyIdBytes.Length);
        }

        public override string ToString()
        {
            return Convert.ToBase64String(rawData());
        }

        public static KeyData Load(string KeyFile)
        {
            using (FileStream keyfile = new FileStream(KeyFile, FileMode.Open))
            using (StreamReader sr = new StreamReader(keyfile, Encoding.UTF8))
            {
                // Only the first line is decoded; any later lines are ignored.
                KeyData keyData = new KeyData(Convert.FromBase64String(sr.ReadLine()));
                sr.Close(); keyfile.Close();
                return keyData;
            }
        }

        public void Save(string KeyFile)
        {
            // FileMode.Create replaces any existing file's contents.
            using (FileStream keyfile = new FileStream(KeyFile, FileMode.Create))
            using (StreamWriter sw = new StreamWriter(keyfile, Encoding.UTF8))
            {
                sw.WriteLine(this.ToString());
                sw.Flush(); sw.Close(); keyfile.Close();
            }
        }

    }
}
