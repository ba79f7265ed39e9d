namespace AdmPwd.PDSUtils.PdsManagementProxy {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServiceResponse", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.AddSupportedForestResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.RemoveSupportedForestResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.GetSupportedForestResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.SetSupportedForestResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.AddSidMappingResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.GetSidMappingResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.SetSidMappingResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.RemoveSidMappingResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.AddMandatoryGroupResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.GetMandatoryGroupResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.RemoveMandatoryGroupResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.AddManagedAccountsContainerResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.GetManagedAccountsContainerResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.SetManagedAccountsContainerResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.RemoveManagedAccountsContainerResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.GetLicenseResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.UpdateLicenseFileResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.GetAutodiscoverDomainResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.AddAutodiscoverDomainResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.RemoveAutodiscoverDomainResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.GetDnsParametersResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.UpdateDnsParametersResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.TransferPdsAdminRoleResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.UpdateAccessControlParametersResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdmPwd.PDSUtils.PdsManagementProxy.GetPdsRoleNameResponse))]
    internal class ServiceResponse : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
