using System.Linq;
using System.Security.Cryptography;

namespace AdmPwd.PDS.KeyStore
{
    /// <summary>
    /// Key container type
    /// </summary>
    public enum KeyType
    {
        /// <summary>
        /// CAPI key (most often legacy key)
        /// </summary>
        CryptoAPI_RSA, 

        /// <summary>
        /// Robust key container from CNG family of KSPs
        /// </summary>
        CNG_RSA, 

        /// <summary>
        /// Invalid, unsupported or undetermined key type
        /// </summary>
        Invalid
    }
}
