namespace AdmPwd.PDSUtils.PdsManagementProxy {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ManagedAccountsContainer", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.SerializableAttribute()]
    internal class ManagedAccountsContainer : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DNField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private uint PasswordAgeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Complexity PasswordComplexityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool PasswordHistoryField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private uint PasswordHistoryLengthField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private uint PasswordLengthField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private uint? KeyIdField;
        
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
        internal string DN {
            get {
                return this.DNField;
            }
            set {
                if ((object.ReferenceEquals(this.DNField, value) != true)) {
                    this.DNField = value;
                    this.RaisePropertyChanged("DN");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal uint PasswordAge {
            get {
                return this.PasswordAgeField;
            }
            set {
                if ((this.PasswordAgeField.Equals(value) != true)) {
                    this.PasswordAgeField = value;
                    this.RaisePropertyChanged("PasswordAge");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Complexity PasswordComplexity {
            get {
                return this.PasswordComplexityField;
            }
            set {
                if ((this.PasswordComplexityField.Equals(value) != true)) {
                    this.PasswordComplexityField = value;
                    this.RaisePropertyChanged("PasswordComplexity");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool PasswordHistory {
            get {
                return this.PasswordHistoryField;
            }
            set {
                if ((this.PasswordHistoryField.Equals(value) != true)) {
                    this.PasswordHistoryField = value;
                    this.RaisePropertyChanged("PasswordHistory");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal uint PasswordHistoryLength {
            get {
                return this.PasswordHistoryLengthField;
            }
            set {
                if ((this.PasswordHistoryLengthField.Equals(value) != true)) {
                    this.PasswordHistoryLengthField = value;
                    this.RaisePropertyChanged("PasswordHistoryLength");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal uint PasswordLength {
            get {
                return this.PasswordLengthField;
            }
            set {
                if ((this.PasswordLengthField.Equals(value) != true)) {
                    this.PasswordLengthField = value;
                    this.RaisePropertyChanged("PasswordLength");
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
