namespace AdmPwd.PDSUtils.PdsProxy {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DomainStatus", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.SerializableAttribute()]
    internal class DomainStatus : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DomainNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private uint ManagedMachinesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private uint ManagedMachinesTotalField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private uint ManagedAccountsField;
        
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
        internal string DomainName {
            get {
                return this.DomainNameField;
            }
            set {
                if ((object.ReferenceEquals(this.DomainNameField, value) != true)) {
                    this.DomainNameField = value;
                    this.RaisePropertyChanged("DomainName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal uint ManagedMachines {
            get {
                return this.ManagedMachinesField;
            }
            set {
                if ((this.ManagedMachinesField.Equals(value) != true)) {
                    this.ManagedMachinesField = value;
                    this.RaisePropertyChanged("ManagedMachines");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal uint ManagedMachinesTotal {
            get {
                return this.ManagedMachinesTotalField;
            }
            set {
                if ((this.ManagedMachinesTotalField.Equals(value) != true)) {
                    this.ManagedMachinesTotalField = value;
                    this.RaisePropertyChanged("ManagedMachinesTotal");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal uint ManagedAccounts {
            get {
                return this.ManagedAccountsField;
            }
            set {
                if ((this.ManagedAccountsField.Equals(value) != true)) {
                    this.ManagedAccountsField = value;
                    this.RaisePropertyChanged("ManagedAccounts");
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
