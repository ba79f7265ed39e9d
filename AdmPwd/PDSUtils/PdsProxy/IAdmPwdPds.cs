namespace AdmPwd.PDSUtils.PdsProxy {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="IdentityType", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    internal enum IdentityType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ComputerLocalAdmin = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ManagedDomainAccount = 1,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="IssueType", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    internal enum IssueType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ComputerNotFound = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ComputerAmbiguous = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AccessDenied = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        KeyAdminRoleNotFound = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SupportedKeySizesNotFound = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PublicKeyNotFound = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotValidateAdminPrivilege = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotGenerateKeyPair = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotRetrievePassword = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotResetPassword = 9,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ComputerNotLicensed = 10,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotEvaluateUserPermissions = 11,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ForestNotSupported = 12,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AccountNotFound = 13,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AccountAmbiguous = 14,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AccountNotLicensed = 15,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotUpsertSupportedForest = 16,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotNamagedDomainAccount = 17,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnrecognizedIdentityType = 18,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotAddSidMapping = 19,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotGetSidMapping = 20,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotUpdateSidMapping = 21,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotRemoveSidMapping = 22,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotAddMandatoryGroup = 23,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.lanvetec.com/services/AdmPwdPDS", ConfigurationName="PdsProxy.IAdmPwdPds")]
    internal interface IAdmPwdPds {
        
        // CODEGEN: Generating message contract since the wrapper name (GetPasswordRequest) of message GetPasswordRequest does not match the default value (GetPassword)
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetPassword", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetPasswordResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetPasswordServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        GetPasswordResponse GetPassword(GetPasswordRequest rq);
        
        // CODEGEN: Generating message contract since the wrapper name (ResetPasswordRequest) of message ResetPasswordRequest does not match the default value (ResetPassword)
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/ResetPassword", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/ResetPasswordResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/ResetPasswordServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        ResetPasswordResponse ResetPassword(ResetPasswordRequest rq);
        
        // CODEGEN: Generating message contract since the wrapper name (GetAdminPasswordRequest) of message GetAdminPasswordRequest does not match the default value (GetAdminPassword)
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetAdminPassword", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetAdminPasswordResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetAdminPasswordServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        GetAdminPasswordResponse GetAdminPassword(GetAdminPasswordRequest rq);
        
        // CODEGEN: Generating message contract since the wrapper name (ResetAdminPasswordRequest) of message ResetAdminPasswordRequest does not match the default value (ResetAdminPassword)
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/ResetAdminPassword", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/ResetAdminPasswordResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/ResetAdminPasswordServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        ResetAdminPasswordResponse ResetAdminPassword(ResetAdminPasswordRequest rq);
        
        // CODEGEN: Generating message contract since the wrapper name (GenerateKeyPairRequest) of message GenerateKeyPairRequest does not match the default value (GenerateKeyPair)
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GenerateKeyPair", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GenerateKeyPairResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GenerateKeyPairServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        GenerateKeyPairResponse GenerateKeyPair(GenerateKeyPairRequest rq);
        
        // CODEGEN: Generating message contract since the wrapper name (IsPDSAdminRequest) of message IsPDSAdminRequest does not match the default value (IsPDSAdmin)
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/IsPDSAdmin", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/IsPDSAdminResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/IsPDSAdminServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        IsPDSAdminResponse IsPDSAdmin();
        
        // CODEGEN: Generating message contract since the wrapper name (GetPublicKeyRequest) of message GetPublicKeyRequest does not match the default value (GetPublicKey)
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetPublicKey", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetPublicKeyResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetPublicKeyServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        GetPublicKeyResponse GetPublicKey(GetPublicKeyRequest rq);
        
        // CODEGEN: Generating message contract since the wrapper name (GetPublicKeysRequest) of message GetPublicKeysRequest does not match the default value (GetPublicKeys)
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetPublicKeys", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetPublicKeysResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetPublicKeysServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        GetPublicKeysResponse GetPublicKeys(GetPublicKeysRequest rq);
        
        // CODEGEN: Generating message contract since the wrapper name (GetSupportedKeySizesRequest) of message GetSupportedKeySizesRequest does not match the default value (GetSupportedKeySizes)
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetSupportedKeySizes", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetSupportedKeySizesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetSupportedKeySizesServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        GetSupportedKeySizesResponse GetSupportedKeySizes();
        
        // CODEGEN: Generating message contract since the wrapper name (GetKeyAdminsRoleNameRequest) of message GetKeyAdminsRoleNameRequest does not match the default value (GetKeyAdminsRoleName)
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetKeyAdminsRoleName", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetKeyAdminsRoleNameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetKeyAdminsRoleNameServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        GetKeyAdminsRoleNameResponse GetKeyAdminsRoleName();
        
        // CODEGEN: Generating message contract since the wrapper name (GetUserPermissionsRequest) of message GetUserPermissionsRequest does not match the default value (GetUserPermissions)
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetUserPermissions", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetUserPermissionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetUserPermissionsServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        GetUserPermissionsResponse GetUserPermissions(GetUserPermissionsRequest rq);
        
        // CODEGEN: Generating message contract since the wrapper name (GetEnvironmentStatusRequest) of message GetEnvironmentStatusRequest does not match the default value (GetEnvironmentStatus)
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetEnvironmentStatus", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetEnvironmentStatusResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetEnvironmentStatusServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        GetEnvironmentStatusResponse GetEnvironmentStatus(GetEnvironmentStatusRequest rq);

        // CODEGEN: Generating message contract since the wrapper name (GetManagedAccountPasswordRequest) of message GetManagedAccountPasswordRequest does not match the default value (GetManagedAccountPassword)
        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetManagedAccountPassword", ReplyAction = "http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetManagedAccountPasswordResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsProxy.ServiceFault), Action = "http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetManagedAccountPasswordServiceFaultFault", Name = "ServiceFault", Namespace = "http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        GetManagedAccountPasswordResponse GetManagedAccountPassword(GetManagedAccountPasswordRequest rq);

        // CODEGEN: Generating message contract since the wrapper name (ResetManagedAccountPasswordRequest) of message ResetManagedAccountPasswordRequest does not match the default value (ResetManagedAccountPassword)
        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/ResetManagedAccountPassword", ReplyAction = "http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/ResetManagedAccountPasswordResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsProxy.ServiceFault), Action = "http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/ResetManagedAccountPasswordServiceFaultFault", Name = "ServiceFault", Namespace = "http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        ResetManagedAccountPasswordResponse ResetManagedAccountPassword(ResetManagedAccountPasswordRequest rq);

        // CODEGEN: Generating message contract since the wrapper name (GetSupportedForestNamesRequest) of message GetSupportedForestNamesRequest does not match the default value (GetSupportedForestNames)
        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetSupportedForestNames", ReplyAction = "http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetSupportedForestNamesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsProxy.ServiceFault), Action = "http://schemas.lanvetec.com/services/AdmPwdPDS/IAdmPwdPds/GetSupportedForestNamesServiceFaultFault", Name = "ServiceFault", Namespace = "http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        GetSupportedForestNameResponse GetSupportedForestNames();
    }
}
