namespace AdmPwd.Utils
{
    /// <summary>
    /// Names and GUIDs of what this project adds to the directory schema: the stored password, its
    /// expiration time and its history on computer and user objects, and the two control access
    /// rights that allow reading and resetting the password. tools/samba-seed.py reads them from here.
    /// </summary>
    public static class Constants
    {
        public const string PasswordAttributeName = "pdsManagedPassword";
        public const string TimestampAttributeName = "pdsManagedPasswordExpiry";
        public const string PasswordHistoryAttributeName = "pdsManagedPasswordHistory";

        // rightsGuid of the controlAccessRight objects in CN=Extended-Rights.
        public const string ReadPasswordPermissionID = "4a6ee24a-e002-4331-913a-14a3a1a849b5";
        public const string ResetPasswordPermissionID = "342d29c4-154e-464c-85f3-082ff37c72e6";

        // schemaIDGUID of the computer class.
        public const string ComputerSchemaGuid = "bf967a86-0de6-11d0-a285-00aa003049e2";
    }
}
