namespace AdmPwd.PDSUtils.PdsManagementProxy {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="UpdateDnsParametersRequest", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.SerializableAttribute()]
    internal class UpdateDnsParametersRequest : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? UnregisterOnShutdownField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int? RegistrationIntervalField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte? PriorityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte? WeightField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ushort? TtlField;
        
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
        internal bool? UnregisterOnShutdown {
            get {
                return this.UnregisterOnShutdownField;
            }
            set {
                if ((this.UnregisterOnShutdownField.Equals(value) != true)) {
                    this.UnregisterOnShutdownField = value;
                    this.RaisePropertyChanged("UnregisterOnShutdown");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal int? RegistrationInterval {
            get {
                return this.RegistrationIntervalField;
            }
            set {
                if ((this.RegistrationIntervalField.Equals(value) != true)) {
                    this.RegistrationIntervalField = value;
                    this.RaisePropertyChanged("RegistrationInterval");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal byte? Priority {
            get {
                return this.PriorityField;
            }
            set {
                if ((this.PriorityField.Equals(value) != true)) {
                    this.PriorityField = value;
                    this.RaisePropertyChanged("Priority");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal byte? Weight {
            get {
                return this.WeightField;
            }
            set {
                if ((this.WeightField.Equals(value) != true)) {
                    this.WeightField = value;
                    this.RaisePropertyChanged("Weight");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal ushort? Ttl {
            get {
                return this.TtlField;
            }
            set {
                if ((this.TtlField.Equals(value) != true)) {
                    this.TtlField = value;
                    this.RaisePropertyChanged("Ttl");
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
