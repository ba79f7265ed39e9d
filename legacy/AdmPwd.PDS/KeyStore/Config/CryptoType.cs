namespace AdmPwd.PDS.KeyStore.Config
{
    /// <summary>
    /// Storage setting of keystore provider
    /// </summary>
    public enum CryptoType
    {
        /// <summary>
        /// CAPI
        /// </summary>
        CryptoAPI, 

        /// <summary>
        /// CNG
        /// </summary>
        CNG, 
    }
}
