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

        /// <summary>
        /// Matching account object was not found
        /// </summary>
        [EnumMember]
        AccountNotFound = 13,

        /// <summary>
        /// Identity ambiguity related to specified account
        /// </summary>
        [EnumMember]
        AccountAmbiguous = 14,

        /// <summary>
        /// Account is not licensed
        /// </summary>
        [EnumMember]
        AccountNotLicensed = 15,

        /// <summary>
        /// Supported forest cannot be added, retrieved, updated or removed
        /// </summary>
        [EnumMember]
        CannotUpsertSupportedForest = 16,

        /// <summary>
        /// Account is not a managed domain account (name as it travels on the wire)
        /// </summary>
        [EnumMember]
        NotNamagedDomainAccount = 17,

        /// <summary>
        /// Identity type of the request is not recognized
        /// </summary>
        [EnumMember]
        UnrecognizedIdentityType = 18,

        /// <summary>
        /// SID mapping cannot be added
        /// </summary>
        [EnumMember]
        CannotAddSidMapping = 19,

        /// <summary>
        /// SID mappings cannot be retrieved
        /// </summary>
        [EnumMember]
        CannotGetSidMapping = 20,

        /// <summary>
        /// SID mapping cannot be updated
        /// </summary>
        [EnumMember]
        CannotUpdateSidMapping = 21,

        /// <summary>
        /// SID mapping cannot be removed
        /// </summary>
        [EnumMember]
        CannotRemoveSidMapping = 22,

        /// <summary>
        /// Mandatory group or managed accounts container cannot be changed
        /// </summary>
        [EnumMember]
        CannotAddMandatoryGroup = 23,

        /// <summary>
        /// License file details cannot be retrieved
        /// </summary>
        [EnumMember]
        CannotGetLicenseFile = 24,

        /// <summary>
        /// License file cannot be updated
        /// </summary>
        [EnumMember]
        CannotUpdateLicenseFile = 25,

        /// <summary>
        /// Autodiscover domains cannot be retrieved
        /// </summary>
        [EnumMember]
        CannotGetAutodiscoverDomain = 26,

        /// <summary>
        /// Autodiscover domains cannot be updated
        /// </summary>
        [EnumMember]
        CannotUpdateAutodiscoverDomain = 27,

        /// <summary>
        /// Autodiscover DNS parameters cannot be retrieved or updated
        /// </summary>
        [EnumMember]
        CannotGetAutodiscoverDnsParameters = 28,

        /// <summary>
        /// PDS admin role cannot be transferred (name as it travels on the wire)
        /// </summary>
        [EnumMember]
        CannotTransfrerPdsAdminRole = 29,

        /// <summary>
        /// Access control parameters cannot be retrieved
        /// </summary>
        [EnumMember]
        CannotGetAccessControlParameters = 30,

        /// <summary>
        /// Access control parameters cannot be updated
        /// </summary>
        [EnumMember]
        CannotUpdateAccessControlParameters = 31,

        /// <summary>
        /// Managed accounts parameters cannot be retrieved
        /// </summary>
        [EnumMember]
        CannotGetManagedAccountsParameters = 32,

        /// <summary>
        /// Managed accounts parameters cannot be updated
        /// </summary>
        [EnumMember]
        CannotUpdateManagedAccountsParameters = 33,
    }
}
