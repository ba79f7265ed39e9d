namespace AdmPwd.PDS.KeyStore.Config
{
    /// <summary>
    /// Describes type of path
    /// </summary>
    public enum PathType
    {
        /// <summary>
        /// Absolute path
        /// </summary>
        Absolute, 

        /// <summary>
        /// Path relative to source
        /// </summary>
        /// <remarks>
        /// For config it means relative to config file directory
        /// </remarks>
        Relative
    }
}
