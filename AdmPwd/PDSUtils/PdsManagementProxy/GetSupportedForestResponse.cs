namespace AdmPwd.PDSUtils.PdsManagementProxy {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetSupportedForestResponse", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.SerializableAttribute()]
    internal class GetSupportedForestResponse : AdmPwd.PDSUtils.PdsManagementProxy.ServiceResponse {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private SupportedForest[] ForestsField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SupportedForest[] Forests {
            get {
                return this.ForestsField;
            }
            set {
                if ((object.ReferenceEquals(this.ForestsField, value) != true)) {
                    this.ForestsField = value;
                    this.RaisePropertyChanged("Forests");
                }
            }
        }
    }
}
