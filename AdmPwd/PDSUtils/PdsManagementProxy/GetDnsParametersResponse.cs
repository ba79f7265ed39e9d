namespace AdmPwd.PDSUtils.PdsManagementProxy {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetDnsParametersResponse", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.SerializableAttribute()]
    internal class GetDnsParametersResponse : AdmPwd.PDSUtils.PdsManagementProxy.ServiceResponse {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool UnregisterOnShutdownField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int RegistrationIntervalField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte PriorityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte WeightField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ushort TtlField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool UnregisterOnShutdown {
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
        internal int RegistrationInterval {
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
        internal byte Priority {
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
        internal byte Weight {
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
        internal ushort Ttl {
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
    }
}
