/*
 * XML-serializable managed-account settings: a list of containers plus a management interval kept
 * within int range, with a lookup that picks the container matching a distinguished name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace AdmPwd.PDS.Config
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [DesignerCategoryAttribute("code")]
    [Serializable()]
    public class PDSManagedAccounts
    {
        [System.Xml.Serialization.XmlArrayItemAttribute("add", IsNullable = true)]
        public PDSManagedAccountsContainer[] Containers { get; set; }

        uint _PasswordManagementInterval;
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint PasswordManagementInterval { 
            get
            {
                return _PasswordManagementInterval;
            }
            // Values above Int32.MaxValue are clamped, so 3000000000 is stored as 2147483647, and
            // the interval always fits in an int.
            set
            {
                if (value > Int32.MaxValue) {
                    _PasswordManagementInterval = Int32.MaxValue;
                }
                else {
                    _PasswordManagementInterval = value;
                }
            }
        }

        /// <summary>
        /// Picks the container whose DistinguishedName occurs earliest in dn, ignoring case. For
        /// CN=a,OU=b,DC=c, a container OU=b,DC=c (index 5) beats DC=c (index 10). Ties keep the
        /// earlier array entry, and no match returns null.
        /// </summary>
        public PDSManagedAccountsContainer GetContainerForDN(string dn)
        {
            int i = Int32.MaxValue;
            PDSManagedAccountsContainer ret = null;
            foreach (var container in this.Containers)
            {
                int x = dn.IndexOf(container.DistinguishedName, StringComparison.CurrentCultureIgnoreCase);
                if (x > -1 && x < i)
                {
                    i = x;
                    ret = container;
                }
            }
            return ret;
        }

        public PDSManagedAccounts()
        {
            PasswordManagementInterval = 600;
            Containers = new List<PDSManagedAccountsContainer>().ToArray();
        }
    }
}
