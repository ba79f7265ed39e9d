/*
 * Exception subclass whose only constructor passes the message to the base Exception.
 */
using System;

namespace AdmPwd.PDS.KeyStore {
    public class KeyStoreException : Exception {

        public KeyStoreException(string message) : base(message) {
        }
    }
}
