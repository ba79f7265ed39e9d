namespace AdmPwd.Types
{
    /// <summary>
    /// Types of detected issues when using service operations.
    /// </summary>
    public enum IssueType
    {
        /// <summary>
        /// Computer with specified DN was not found.
        /// </summary>
        ComputerNotFound,
        /// <summary>
        /// Ambiguous computer name.
        /// </summary>
        ComputerAmbiguous,
        /// <summary>
        /// Access denied. This arises when calling process is not authorized to retrieve or reset password of local administrator account, or to set local administrator account as managed. 
        /// </summary>
        AccessDenied,
        /// <summary>
        /// Key administrator AD role was not found
        /// </summary>
        KeyAdminRoleNotFound,
        /// <summary>
        /// Supported key sizes were not found
        /// </summary>
        SupportedKeySizesNotFound,
        /// <summary>
        /// Public Key for specified key size not found
        /// </summary>
        PublicKeyNotFound,
        /// <summary>
        /// Cannot validate admin privilege.
        /// </summary>
        CannotValidateAdminPrivilege,
        /// <summary>
        /// Error occured in cripto library
        /// </summary>
        CannotGenerateKeyPair,
        /// <summary>
        /// Current password cannot be obtained.
        /// </summary>
        CannotRetrievePassword,
        /// <summary>
        /// Unable to reset password.
        /// </summary>
        CannotResetPassword,
        /// <summary>
        /// PDS ACL permissions are exceeded for the computer
        /// </summary>
        ComputerNotLicensed,
        /// <summary>
        /// Current user privileges cannot be retrieved.
        /// </summary>
        CannotEvaluateUserPermissions,
        /// <summary>
        /// Forest name is not in the list of supported forests
        /// </summary>
        ForestNotSupported,
        /// <summary>
        /// Specified account not found
        /// </summary>
        AccountNotFound,
        /// <summary>
        /// Given account is ambiguous
        /// </summary>
        AccountAmbiguous,
        /// <summary>
        /// License exceeded for specified account
        /// </summary>
        AccountNotLicensed,
    }
}
