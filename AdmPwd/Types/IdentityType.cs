namespace AdmPwd.Types
{
    /// <summary>
    /// Type of entity for querying password.
    /// </summary>
    public enum IdentityType
    {
        /// <summary>
        /// Computer local admin account.
        /// </summary>
        LocalComputerAdmin,
        /// <summary>
        /// Managed domain account.
        /// </summary>
        ManagedDomainAccount,
    }
}
