/*
 * Four password complexity levels, numbered 1 through 4.
 */
namespace AdmPwd.Types 
{
    /// <summary>
    /// Zero names no member, so an unset value matches none.
    /// </summary>
    public enum PasswordComplexity 
    {
        Large = 1,
        LargeSmall = 2,
        LargeSmallNum = 3,
        LargeSmallNumSpec = 4
    }
}
