namespace AdmPwd.Utils
{
    /// <summary>
    /// How to reach the directory. DirectoryUtils.GetLdapConnection uses the value as the port.
    /// </summary>
    public enum ConnectionType
    {
        LDAP = 389,
        GlobalCatalog = 3268
    }
}
