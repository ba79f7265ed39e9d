namespace AdmPwd.PDSUtils.PdsManagementProxy {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Complexity", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    internal enum Complexity : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Large = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LargeSmall = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LargeSmallNum = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LargeSmallNumSpec = 4,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.lanvetec.com/services/AdmPwdPDS", ConfigurationName="PdsManagementProxy.IPdsManagement")]
    internal interface IPdsManagement {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/AddSupportedForest", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/AddSupportedForestResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/AddSupportedForestServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.AddSupportedForestResponse AddSupportedForest(AdmPwd.PDSUtils.PdsManagementProxy.AddSupportedForestRequest rq);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/RemoveSupportedForest", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/RemoveSupportedForestResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/RemoveSupportedForestServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.RemoveSupportedForestResponse RemoveSupportedForest(AdmPwd.PDSUtils.PdsManagementProxy.RemoveSupportedForestRequest rq);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetSupportedForest", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetSupportedForestResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetSupportedForestServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.GetSupportedForestResponse GetSupportedForest(AdmPwd.PDSUtils.PdsManagementProxy.GetSupportedForestRequest rq);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/SetSupportedForest", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/SetSupportedForestResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/SetSupportedForestServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.SetSupportedForestResponse SetSupportedForest(AdmPwd.PDSUtils.PdsManagementProxy.SetSupportedForestRequest rq);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/AddSidMapping", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/AddSidMappingResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/AddSidMappingServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.AddSidMappingResponse AddSidMapping(AdmPwd.PDSUtils.PdsManagementProxy.AddSidMappingRequest rq);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetSidMapping", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetSidMappingResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetSidMappingServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.GetSidMappingResponse GetSidMapping(AdmPwd.PDSUtils.PdsManagementProxy.GetSidMappingRequest rq);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/SetSidMapping", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/SetSidMappingResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/SetSidMappingServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.SetSidMappingResponse SetSidMapping(AdmPwd.PDSUtils.PdsManagementProxy.SetSidMappingRequest rq);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/RemoveSidMapping", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/RemoveSidMappingResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/RemoveSidMappingServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.RemoveSidMappingResponse RemoveSidMapping(AdmPwd.PDSUtils.PdsManagementProxy.RemoveSidMappingRequest rq);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/AddMandatoryGroup", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/AddMandatoryGroupResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/AddMandatoryGroupServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.AddMandatoryGroupResponse AddMandatoryGroup(AdmPwd.PDSUtils.PdsManagementProxy.AddMandatoryGroupRequest rq);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetMandatoryGroup", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetMandatoryGroupResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetMandatoryGroupServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.GetMandatoryGroupResponse GetMandatoryGroup(AdmPwd.PDSUtils.PdsManagementProxy.GetMandatoryGroupRequest rq);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/RemoveMandatoryGroup", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/RemoveMandatoryGroupResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/RemoveMandatoryGroupServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.RemoveMandatoryGroupResponse RemoveMandatoryGroup(AdmPwd.PDSUtils.PdsManagementProxy.RemoveMandatoryGroupRequest rq);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/AddManagedAccountContainer", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/AddManagedAccountContainerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/AddManagedAccountContainerServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.AddManagedAccountsContainerResponse AddManagedAccountContainer(AdmPwd.PDSUtils.PdsManagementProxy.AddManagedAccountsContainerRequest rq);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetManagedAccountContainer", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetManagedAccountContainerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetManagedAccountContainerServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.GetManagedAccountsContainerResponse GetManagedAccountContainer(AdmPwd.PDSUtils.PdsManagementProxy.GetManagedAccountsContainerRequest rq);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/SetManagedAccountContainer", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/SetManagedAccountContainerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/SetManagedAccountContainerServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.SetManagedAccountsContainerResponse SetManagedAccountContainer(AdmPwd.PDSUtils.PdsManagementProxy.SetManagedAccountsContainerRequest rq);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/RemoveManagedAccountContainer", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/RemoveManagedAccountContainerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/RemoveManagedAccountContainerServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.RemoveManagedAccountsContainerResponse RemoveManagedAccountContainer(AdmPwd.PDSUtils.PdsManagementProxy.RemoveManagedAccountsContainerRequest rq);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetLicenseInfo", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetLicenseInfoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetLicenseInfoServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.GetLicenseResponse GetLicenseInfo();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/UpdateLicenseFile", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/UpdateLicenseFileResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/UpdateLicenseFileServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.UpdateLicenseFileResponse UpdateLicenseFile(AdmPwd.PDSUtils.PdsManagementProxy.UpdateLicenseFileRequest rq);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetAutodiscoverDomain", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetAutodiscoverDomainResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetAutodiscoverDomainServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.GetAutodiscoverDomainResponse GetAutodiscoverDomain();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/AddAutodiscoverDomain", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/AddAutodiscoverDomainResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/AddAutodiscoverDomainServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.AddAutodiscoverDomainResponse AddAutodiscoverDomain(AdmPwd.PDSUtils.PdsManagementProxy.AddAutodiscoverDomainRequest rq);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/RemoveAutodiscoverDomain", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/RemoveAutodiscoverDomainResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/RemoveAutodiscoverDomainServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.RemoveAutodiscoverDomainResponse RemoveAutodiscoverDomain(AdmPwd.PDSUtils.PdsManagementProxy.RemoveAutodiscoverDomainRequest rq);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetDnsParameters", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetDnsParametersResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetDnsParametersServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.GetDnsParametersResponse GetDnsParameters();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/UpdateDnsParameters", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/UpdateDnsParametersResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/UpdateDnsParametersServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.UpdateDnsParametersResponse UpdateDnsParameters(AdmPwd.PDSUtils.PdsManagementProxy.UpdateDnsParametersRequest rq);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/TransferPdsAdminRole", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/TransferPdsAdminRoleResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/TransferPdsAdminRoleServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.TransferPdsAdminRoleResponse TransferPdsAdminRole(AdmPwd.PDSUtils.PdsManagementProxy.TransferPdsAdminRoleRequest rq);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetAccessControlParameters", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetAccessControlParametersResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetAccessControlParametersServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.GetAccessControlParametersResponse GetAccessControlParameters();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/UpdateAccessControlParameters", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/UpdateAccessControlParametersResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/UpdateAccessControlParametersServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.UpdateAccessControlParametersResponse UpdateAccessControlParameters(AdmPwd.PDSUtils.PdsManagementProxy.UpdateAccessControlParametersRequest rq);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetManagedAccountsParameters", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetManagedAccountsParametersResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetManagedAccountsParametersServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.GetManagedAccountsParametersResponse GetManagedAccountsParameters();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/UpdateManagedAccountsParameters", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/UpdateManagedAccountsParametersResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/UpdateManagedAccountsParametersServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.UpdateManagedAccountsParametersResponse UpdateManagedAccountsParameters(AdmPwd.PDSUtils.PdsManagementProxy.UpdateManagedAccountsParametersRequest rq);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetPdsAdminsRoleName", ReplyAction="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetPdsAdminsRoleNameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.ServiceFault), Action="http://schemas.lanvetec.com/services/AdmPwdPDS/IPdsManagement/GetPdsAdminsRoleNameServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
        AdmPwd.PDSUtils.PdsManagementProxy.GetPdsRoleNameResponse GetPdsAdminsRoleName();
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class PdsManagementClient : System.ServiceModel.ClientBase<IPdsManagement>, IPdsManagement {
        
        public PdsManagementClient() {
        }
        public PdsManagementClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public PdsManagementClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PdsManagementClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PdsManagementClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.AddSupportedForestResponse AddSupportedForest(AdmPwd.PDSUtils.PdsManagementProxy.AddSupportedForestRequest rq) {
            return base.Channel.AddSupportedForest(rq);
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.RemoveSupportedForestResponse RemoveSupportedForest(AdmPwd.PDSUtils.PdsManagementProxy.RemoveSupportedForestRequest rq) {
            return base.Channel.RemoveSupportedForest(rq);
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.GetSupportedForestResponse GetSupportedForest(AdmPwd.PDSUtils.PdsManagementProxy.GetSupportedForestRequest rq) {
            return base.Channel.GetSupportedForest(rq);
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.SetSupportedForestResponse SetSupportedForest(AdmPwd.PDSUtils.PdsManagementProxy.SetSupportedForestRequest rq) {
            return base.Channel.SetSupportedForest(rq);
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.AddSidMappingResponse AddSidMapping(AdmPwd.PDSUtils.PdsManagementProxy.AddSidMappingRequest rq) {
            return base.Channel.AddSidMapping(rq);
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.GetSidMappingResponse GetSidMapping(AdmPwd.PDSUtils.PdsManagementProxy.GetSidMappingRequest rq) {
            return base.Channel.GetSidMapping(rq);
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.SetSidMappingResponse SetSidMapping(AdmPwd.PDSUtils.PdsManagementProxy.SetSidMappingRequest rq) {
            return base.Channel.SetSidMapping(rq);
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.RemoveSidMappingResponse RemoveSidMapping(AdmPwd.PDSUtils.PdsManagementProxy.RemoveSidMappingRequest rq) {
            return base.Channel.RemoveSidMapping(rq);
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.AddMandatoryGroupResponse AddMandatoryGroup(AdmPwd.PDSUtils.PdsManagementProxy.AddMandatoryGroupRequest rq) {
            return base.Channel.AddMandatoryGroup(rq);
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.GetMandatoryGroupResponse GetMandatoryGroup(AdmPwd.PDSUtils.PdsManagementProxy.GetMandatoryGroupRequest rq) {
            return base.Channel.GetMandatoryGroup(rq);
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.RemoveMandatoryGroupResponse RemoveMandatoryGroup(AdmPwd.PDSUtils.PdsManagementProxy.RemoveMandatoryGroupRequest rq) {
            return base.Channel.RemoveMandatoryGroup(rq);
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.AddManagedAccountsContainerResponse AddManagedAccountContainer(AdmPwd.PDSUtils.PdsManagementProxy.AddManagedAccountsContainerRequest rq) {
            return base.Channel.AddManagedAccountContainer(rq);
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.GetManagedAccountsContainerResponse GetManagedAccountContainer(AdmPwd.PDSUtils.PdsManagementProxy.GetManagedAccountsContainerRequest rq) {
            return base.Channel.GetManagedAccountContainer(rq);
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.SetManagedAccountsContainerResponse SetManagedAccountContainer(AdmPwd.PDSUtils.PdsManagementProxy.SetManagedAccountsContainerRequest rq) {
            return base.Channel.SetManagedAccountContainer(rq);
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.RemoveManagedAccountsContainerResponse RemoveManagedAccountContainer(AdmPwd.PDSUtils.PdsManagementProxy.RemoveManagedAccountsContainerRequest rq) {
            return base.Channel.RemoveManagedAccountContainer(rq);
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.GetLicenseResponse GetLicenseInfo() {
            return base.Channel.GetLicenseInfo();
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.UpdateLicenseFileResponse UpdateLicenseFile(AdmPwd.PDSUtils.PdsManagementProxy.UpdateLicenseFileRequest rq) {
            return base.Channel.UpdateLicenseFile(rq);
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.GetAutodiscoverDomainResponse GetAutodiscoverDomain() {
            return base.Channel.GetAutodiscoverDomain();
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.AddAutodiscoverDomainResponse AddAutodiscoverDomain(AdmPwd.PDSUtils.PdsManagementProxy.AddAutodiscoverDomainRequest rq) {
            return base.Channel.AddAutodiscoverDomain(rq);
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.RemoveAutodiscoverDomainResponse RemoveAutodiscoverDomain(AdmPwd.PDSUtils.PdsManagementProxy.RemoveAutodiscoverDomainRequest rq) {
            return base.Channel.RemoveAutodiscoverDomain(rq);
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.GetDnsParametersResponse GetDnsParameters() {
            return base.Channel.GetDnsParameters();
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.UpdateDnsParametersResponse UpdateDnsParameters(AdmPwd.PDSUtils.PdsManagementProxy.UpdateDnsParametersRequest rq) {
            return base.Channel.UpdateDnsParameters(rq);
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.TransferPdsAdminRoleResponse TransferPdsAdminRole(AdmPwd.PDSUtils.PdsManagementProxy.TransferPdsAdminRoleRequest rq) {
            return base.Channel.TransferPdsAdminRole(rq);
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.GetAccessControlParametersResponse GetAccessControlParameters() {
            return base.Channel.GetAccessControlParameters();
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.UpdateAccessControlParametersResponse UpdateAccessControlParameters(AdmPwd.PDSUtils.PdsManagementProxy.UpdateAccessControlParametersRequest rq) {
            return base.Channel.UpdateAccessControlParameters(rq);
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.GetManagedAccountsParametersResponse GetManagedAccountsParameters() {
            return base.Channel.GetManagedAccountsParameters();
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.UpdateManagedAccountsParametersResponse UpdateManagedAccountsParameters(AdmPwd.PDSUtils.PdsManagementProxy.UpdateManagedAccountsParametersRequest rq) {
            return base.Channel.UpdateManagedAccountsParameters(rq);
        }
        
        public AdmPwd.PDSUtils.PdsManagementProxy.GetPdsRoleNameResponse GetPdsAdminsRoleName() {
            return base.Channel.GetPdsAdminsRoleName();
        }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="IssueType", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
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
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotGetLicenseFile = 24,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotUpdateLicenseFile = 25,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotGetAutodiscoverDomain = 26,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotUpdateAutodiscoverDomain = 27,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotGetAutodiscoverDnsParameters = 28,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotTransfrerPdsAdminRole = 29,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotGetAccessControlParameters = 30,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotUpdateAccessControlParameters = 31,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotGetManagedAccountsParameters = 32,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotUpdateManagedAccountsParameters = 33,
    }
}
