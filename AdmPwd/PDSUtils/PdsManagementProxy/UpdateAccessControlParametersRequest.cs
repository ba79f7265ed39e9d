namespace AdmPwd.PDSUtils.PdsManagementProxy {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="UpdateAccessControlParametersRequest", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.SerializableAttribute()]
    internal class UpdateAccessControlParametersRequest : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? HonorFullControlPermissionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? HonorAllExtendedRightsPermissionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? HonorLocalGroupsFromRemoteComputerDomainField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] MandatoryGroupsField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool? HonorFullControlPermission {
            get {
                return this.HonorFullControlPermissionField;
            }
            set {
                if ((this.HonorFullControlPermissionField.Equals(value) != true)) {
                    this.HonorFullControlPermissionField = value;
                    this.RaisePropertyChanged("HonorFullControlPermission");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool? HonorAllExtendedRightsPermission {
            get {
                return this.HonorAllExtendedRightsPermissionField;
            }
            set {
                if ((this.HonorAllExtendedRightsPermissionField.Equals(value) != true)) {
                    this.HonorAllExtendedRightsPermissionField = value;
                    this.RaisePropertyChanged("HonorAllExtendedRightsPermission");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool? HonorLocalGroupsFromRemoteComputerDomain {
            get {
                return this.HonorLocalGroupsFromRemoteComputerDomainField;
            }
            set {
                if ((this.HonorLocalGroupsFromRemoteComputerDomainField.Equals(value) != true)) {
                    this.HonorLocalGroupsFromRemoteComputerDomainField = value;
                    this.RaisePropertyChanged("HonorLocalGroupsFromRemoteComputerDomain");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string[] MandatoryGroups {
            get {
                return this.MandatoryGroupsField;
            }
            set {
                if ((object.ReferenceEquals(this.MandatoryGroupsField, value) != true)) {
                    this.MandatoryGroupsField = value;
                    this.RaisePropertyChanged("MandatoryGroups");
                }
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
