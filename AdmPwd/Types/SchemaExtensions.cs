/*
 * Declares enums for directory operation kinds, schema object kinds, managed object kinds and
 * permission delegation state. SchemaObjectType picks the classSchema or attributeSchema filter in
 * DirectoryUtils.GetSchemaGuid.
 */
using System.Security.Principal;
using System.DirectoryServices.Protocols;
using System;
using AdmPwd.Utils;
using AdmPwd.PDSUtils;

namespace AdmPwd.Types
{
    public enum DirectoryOperationType
    {
        AddSchemaAttribute,
        ModifySchemaClass,
        ResetPassword,
        AddExtendedPermission,
        ModifyExtendedPermission
    }

    public enum SchemaObjectType
    {
        Attribute,
        Class
    }

    public enum ManagedObjectType
    {
        ComputerLocalAdmin,
        ManagedDomainAccount
    }

    public enum PermissionDelegationState
    {
        Unknown,
        Delegated,
        AccessDenied
    }
}
