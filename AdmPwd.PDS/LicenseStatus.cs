namespace AdmPwd.PDS
{
    /// <summary>
    /// Represents state of license availability
    /// </summary>
    public enum LicenseStatus
    {
        /// <summary>
        /// License file found and test for consistency passed
        /// </summary>
        OK, 

        /// <summary>
        /// License file not found
        /// </summary>
        FileNotFound, 

        /// <summary>
        /// License file seems to be corrupted
        /// </summary>
        TamperedWith, 

        /// <summary>
        /// License file was found, but it has expired
        /// </summary>
        Expired,

        /// <summary>
        /// License was not found.
        /// </summary>
        NotFound
    }
}
