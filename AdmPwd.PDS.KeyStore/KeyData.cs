/*
 * Plain mutable record of a key's ID, type, size and key text, returned by the key store's
 * public-key lookups.
 */
using System;

namespace AdmPwd.PDS.KeyStore {
    public class KeyData {
        public UInt32 ID;
        public String Type;
        public Int32 Size;
        public String Key;
    }
}
