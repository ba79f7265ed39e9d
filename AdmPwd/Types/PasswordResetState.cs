namespace AdmPwd.Types
{
    /// <summary>
    /// Zero means no reset pending; unknown nonzero values pass through casts unnamed.
    /// </summary>
    public enum PasswordResetState
    {
        /// <summary>
        /// Password reset is not pending.
        /// </summary>
        PasswordReset = 0,
    }
}
