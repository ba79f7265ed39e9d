using System;
using System.Collections.Generic;

namespace AdmPwd.PDS.KeyStore {
    //
    // Stores key pairs
    //
    public interface IKeyStore {

        //
        // Retrives supported key sizes
        //
        List<int> SupportedKeySizes { get; }

        //
        // Initializes store
        //
        void Initialize(Int32 FunctionalityLevel);

        //
        // Retrive list of public keys
        //
        List<KeyData> GetPublicKeys();

        //
        // Return public key with respective ID
        //
        KeyData GetPublicKey(UInt32 KeyID);

        //
        // Encrypts PlainTextPwd with the respective Key
        //
        String Encrypt(ref UInt32 keyID, String PlainTextPwd);

        //
        // Decrypts EncryptedPwd with the respective Key
        //
        String Decrypt(UInt32 keyID, String EncryptedPwd);

        //
        // Generates key pair and returns its ID
        //
        UInt32 GenerateKeyPair(Int32 KeySize);

        //
        // Values passed to Initialize
        //
        public static class InitializationParameters {
            public enum EncryptionLibraryType {
                SOFTWARE_ENCRYPTION_LIB = 0,
                SECURITY_WORLD_HSM = 1
            }
        }
    }

} //AdmPwd.PDS.KeyStore
