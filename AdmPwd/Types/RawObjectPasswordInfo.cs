/*
 * Holds an object's name, distinguished name, raw current password and raw password history
 * entries.
 */
using System.Collections.Generic;


namespace AdmPwd.Types
{
    public class RawObjectPasswordInfo
    {
        public string Name;
        public string DistinguishedName;
        public RawPasswordInfo RawPassword;
        /// <summary>
        /// The history list starts empty, not null, so entries can be added without creating it
        /// first.
        /// </summary>
        public List<RawPasswordHistoryInfo> RawPasswordHistory = new List<RawPasswordHistoryInfo>();
    }
}
