namespace AdmPwd.PDSUtils.PdsProxy {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class AdmPwdPdsClient : System.ServiceModel.ClientBase<IAdmPwdPds>, IAdmPwdPds {
        
        public AdmPwdPdsClient() {
        }
        
        public AdmPwdPdsClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public AdmPwdPdsClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AdmPwdPdsClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AdmPwdPdsClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public GetPasswordResponse GetPassword(GetPasswordRequest rq) {
            return base.Channel.GetPassword(rq);
        }
        
        public ResetPasswordResponse ResetPassword(ResetPasswordRequest rq) {
            return base.Channel.ResetPassword(rq);
        }
        
        public GetAdminPasswordResponse GetAdminPassword(GetAdminPasswordRequest rq) {
            return base.Channel.GetAdminPassword(rq);
        }
        
        public ResetAdminPasswordResponse ResetAdminPassword(ResetAdminPasswordRequest rq) {
            return base.Channel.ResetAdminPassword(rq);
        }
        
        public GenerateKeyPairResponse GenerateKeyPair(GenerateKeyPairRequest rq) {
            return base.Channel.GenerateKeyPair(rq);
        }
        
        public IsPDSAdminResponse IsPDSAdmin() {
            return base.Channel.IsPDSAdmin();
        }
        
        public GetPublicKeyResponse GetPublicKey(GetPublicKeyRequest rq) {
            return base.Channel.GetPublicKey(rq);
        }
        
        public GetPublicKeysResponse GetPublicKeys(GetPublicKeysRequest rq) {
            return base.Channel.GetPublicKeys(rq);
        }
        
        public GetSupportedKeySizesResponse GetSupportedKeySizes() {
            return base.Channel.GetSupportedKeySizes();
        }
        
        public GetKeyAdminsRoleNameResponse GetKeyAdminsRoleName() {
            return base.Channel.GetKeyAdminsRoleName();
        }
        
        public GetUserPermissionsResponse GetUserPermissions(GetUserPermissionsRequest rq) {
            return base.Channel.GetUserPermissions(rq);
        }
        
        public GetEnvironmentStatusResponse GetEnvironmentStatus(GetEnvironmentStatusRequest rq) {
            return base.Channel.GetEnvironmentStatus(rq);
        }
        
        public GetManagedAccountPasswordResponse GetManagedAccountPassword(GetManagedAccountPasswordRequest rq) {
            return base.Channel.GetManagedAccountPassword(rq);
        }
        
        public ResetManagedAccountPasswordResponse ResetManagedAccountPassword(ResetManagedAccountPasswordRequest rq) {
            return base.Channel.ResetManagedAccountPassword(rq);
        }
        
        public GetSupportedForestNameResponse GetSupportedForestNames() {
            return base.Channel.GetSupportedForestNames();
        }
    }
}
