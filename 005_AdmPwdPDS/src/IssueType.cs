using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
    /// <summary>
    /// WCF exception entity 
    /// </summary>
    /// <remarks>
    /// Avoiding inter-version incompatibility - starting at 0
    /// </remarks>
    [DataContract]
    public enum IssueType
    {
        /// <summary>
        /// Matching computer object was not found
        /// </summary>
        [EnumMember]
        ComputerNotFound = 0,

        /// <summary>
        /// Identity ambiguity related to specified computer (FQDN, SAM account name or SID) 
        /// </summary>
        [EnumMember]
        ComputerAmbiguous = 1,

        /// <summary>
        /// Access to Active Directory resources was denied
        /// </summary>
        [EnumMember]
        AccessDenied = 2,

        /// <summary>
        /// Key administrators role was not found 
        /// </summary>
        [EnumMember]
        KeyAdminRoleNotFound = 3,

        /// <summary>
        /// Supported key sizes collection was not found
        /// </summary>
        [EnumMember]
        SupportedKeySizesNotFound = 4,

        /// <summary>
        /// Public key not found
        /// </summary>
        [EnumMember]
        PublicKeyNotFound = 5,

        /// <summary>
        /// Administration of keys and passwords is not allowed
        /// </summary>
        [EnumMember]
        CannotValidateAdminPrivilege = 6,

        /// <summary>
        /// Key pair cannot be generated
        /// </summary>
        [EnumMember]
        CannotGenerateKeyPair = 7,

        /// <summary>
        /// Password cannot be retrieved
        /// </summary>
        [EnumMember]
        CannotRetrievePassword = 8,

        /// <summary>
        /// Password cannot be reset
        /// </summary>
        [EnumMember]
        CannotResetPassword = 9,

        /// <summary>
        /// Computer is not licensed
        /// </summary>
        [EnumMember]
        ComputerNotLicensed = 10,

        /// <summary>
        /// Evaluation of user permissions failed
        /// </summary>
        [EnumMember]
        CannotEvaluateUserPermissions = 11,

        /// <summary>
        /// Forest is not supported by this version of product
        /// </summary>
        [EnumMember]
        ForestNotSupported = 12,
    }
}
