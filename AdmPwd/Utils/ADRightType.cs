namespace AdmPwd.Utils
{
    /// <summary>
    /// Rights asked of a directory object. ReadPasswordPermission and ResetPasswordPermission are the
    /// names the service uses for ReadPassword and ResetPassword, the two control access rights of
    /// Constants.
    /// </summary>
    public enum ADRightType
    {
        Read,
        Write,
        ReadPassword,
        ResetPassword,
        ReadPasswordPermission = ReadPassword,
        ResetPasswordPermission = ResetPassword
    }
}
