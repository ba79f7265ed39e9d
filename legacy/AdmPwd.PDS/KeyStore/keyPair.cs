/*
 * Pairs a public and a private KeyData, set by the constructor and exposed through get-only
 * properties that return the same instances passed in.
 */
namespace AdmPwd.PDS.KeyStore
{
    public class KeyPair
    {
        protected KeyData _pubKey;
        protected KeyData _privKey;

        public KeyPair(KeyData PublicKey, KeyData PrivateKey)
        {
            _pubKey = PublicKey;
            _privKey = PrivateKey;
        }

        public KeyData PublicKey
        {
            get { return _pubKey;}
        }

        public KeyData PrivateKey
        {
            get { return _privKey;}
        }

    }
}
