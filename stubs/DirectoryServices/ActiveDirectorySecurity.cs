// Stand-in for ActiveDirectorySecurity, ActiveDirectoryAccessRule and ActiveDirectoryRights of
// System.DirectoryServices: Mono's GetAccessRules throws NotImplementedException. Reads the binary
// security descriptor (nTSecurityDescriptor as the directory returns it) with Mono's
// RawSecurityDescriptor and hands out its DACL entries as access rules. Only the members the
// project calls are here.
using System.Security.AccessControl;
using System.Security.Principal;

namespace System.DirectoryServices
{
    [Flags]
    public enum ActiveDirectoryRights
    {
        /// <summary>
        /// Only two of the real enum's rights are named here, so any other bits of an ACE's access
        /// mask still come through ActiveDirectoryRights, but as unnamed flag values.
        /// </summary>
        ExtendedRight = 0x100,
        GenericAll = 0xF01FF
    }

    public class ActiveDirectoryAccessRule : ObjectAccessRule
    {
        internal ActiveDirectoryAccessRule(IdentityReference identity, int accessMask, bool isInherited, InheritanceFlags inheritanceFlags,
            PropagationFlags propagationFlags, Guid objectType, Guid inheritedObjectType, AccessControlType type)
            : base(identity, accessMask, isInherited, inheritanceFlags, propagationFlags, objectType, inheritedObjectType, type)
        {
        }

        public ActiveDirectoryRights ActiveDirectoryRights
        {
            get { return (ActiveDirectoryRights)AccessMask; }
        }
    }

    public class ActiveDirectorySecurity
    {
        private RawSecurityDescriptor descriptor;

        public void SetSecurityDescriptorBinaryForm(byte[] binaryForm)
        {
            descriptor = new RawSecurityDescriptor(binaryForm, 0);
        }

        public byte[] GetSecurityDescriptorBinaryForm()
        {
            var data = new byte[descriptor.BinaryLength];
            descriptor.GetBinaryForm(data, 0);
            return data;
        }

        public AuthorizationRuleCollection GetAccessRules(bool includeExplicit, bool includeInherited, Type targetType)
        {
            var rules = new AuthorizationRuleCollection();
            if (descriptor == null || descriptor.DiscretionaryAcl == null)
                return rules;
            foreach (GenericAce ace in descriptor.DiscretionaryAcl)
            {
                var qualified = ace as QualifiedAce;
                if (qualified == null || (qualified.AceQualifier != AceQualifier.AccessAllowed && qualified.AceQualifier != AceQualifier.AccessDenied))
                    continue;
                if (ace.IsInherited ? !includeInherited : !includeExplicit)
                    continue;
                var objectAce = ace as ObjectAce;
                var objectType = objectAce != null && (objectAce.ObjectAceFlags & ObjectAceFlags.ObjectAceTypePresent) != 0 ? objectAce.ObjectAceType : Guid.Empty;
                var inheritedType = objectAce != null && (objectAce.ObjectAceFlags & ObjectAceFlags.InheritedObjectAceTypePresent) != 0 ? objectAce.InheritedObjectAceType : Guid.Empty;
                IdentityReference identity = qualified.SecurityIdentifier;
                if (targetType != typeof(SecurityIdentifier))
                    identity = identity.Translate(targetType);
                rules.AddRule(new ActiveDirectoryAccessRule(identity, qualified.AccessMask, ace.IsInherited, ace.InheritanceFlags, ace.PropagationFlags,
                    objectType, inheritedType, qualified.AceQualifier == AceQualifier.AccessAllowed ? AccessControlType.Allow : AccessControlType.Deny));
            }
            return rules;
        }
    }
}
