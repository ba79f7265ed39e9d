namespace AdmPwd.PDSUtils.PdsManagementProxy {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AddSupportedForestRequest", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.SerializableAttribute()]
    internal class AddSupportedForestRequest : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DnsNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UserNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PasswordField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private uint? KeyIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool OverrideForestNameField;
        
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
        internal string DnsName {
            get {
                return this.DnsNameField;
            }
            set {
                if ((object.ReferenceEquals(this.DnsNameField, value) != true)) {
                    this.DnsNameField = value;
                    this.RaisePropertyChanged("DnsName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string UserName {
            get {
                return this.UserNameField;
            }
            set {
                if ((object.ReferenceEquals(this.UserNameField, value) != true)) {
                    this.UserNameField = value;
                    this.RaisePropertyChanged("UserName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Password {
            get {
                return this.PasswordField;
            }
            set {
                if ((object.ReferenceEquals(this.PasswordField, value) != true)) {
                    this.PasswordField = value;
                    this.RaisePropertyChanged("Password");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal uint? KeyId {
            get {
                return this.KeyIdField;
            }
            set {
                if ((this.KeyIdField.Equals(value) != true)) {
                    this.KeyIdField = value;
                    this.RaisePropertyChanged("KeyId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool OverrideForestName {
            get {
                return this.OverrideForestNameField;
            }
            set {
                if ((this.OverrideForestNameField.Equals(value) != true)) {
                    this.OverrideForestNameField = value;
                    this.RaisePropertyChanged("OverrideForestName");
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
