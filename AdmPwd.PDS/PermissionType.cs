using System;

namespace AdmPwd.PDS
{
    /// <summary>
    /// Nature of permission on computer object
    /// </summary>
    public enum PermissionType
    {
        /// <summary>
        /// Single extended right
        /// </summary>
        /// <remarks>
        /// Which one is stated in GUID
        /// </remarks>
        ExtendedRight, 

        /// <summary>
        /// Full control
        /// </summary>
        FullControl, 

        /// <summary>
        /// All extended rights
        /// </summary>
        AllExtendedRights
    }
}
