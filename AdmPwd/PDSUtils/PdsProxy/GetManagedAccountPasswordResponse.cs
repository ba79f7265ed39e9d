namespace AdmPwd.PDSUtils.PdsProxy {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetManagedAccountPasswordResponse", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.SerializableAttribute()]
    internal class GetManagedAccountPasswordResponse : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DNField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AccountNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PasswordField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime ExpirationTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private uint KeyIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private PwdInfo[] PasswordHistoryField;
        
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
        internal string AccountName {
            get {
                return this.AccountNameField;
            }
            set {
                if ((object.ReferenceEquals(this.AccountNameField, value) != true)) {
                    this.AccountNameField = value;
                    this.RaisePropertyChanged("AccountName");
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
        internal System.DateTime ExpirationTime {
            get {
                return this.ExpirationTimeField;
            }
            set {
                if ((this.ExpirationTimeField.Equals(value) != true)) {
                    this.ExpirationTimeField = value;
                    this.RaisePropertyChanged("ExpirationTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal uint KeyID {
            get {
                return this.KeyIDField;
            }
            set {
                if ((this.KeyIDField.Equals(value) != true)) {
                    this.KeyIDField = value;
                    this.RaisePropertyChanged("KeyID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal PwdInfo[] PasswordHistory {
            get {
                return this.PasswordHistoryField;
            }
            set {
                if ((object.ReferenceEquals(this.PasswordHistoryField, value) != true)) {
                    this.PasswordHistoryField = value;
                    this.RaisePropertyChanged("PasswordHistory");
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
