namespace AdmPwd.PDSUtils.PdsManagementProxy {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetSidMappingResponse", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.SerializableAttribute()]
    internal class GetSidMappingResponse : AdmPwd.PDSUtils.PdsManagementProxy.ServiceResponse {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private SidMapping[] MappingsField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SidMapping[] Mappings {
            get {
                return this.MappingsField;
            }
            set {
                if ((object.ReferenceEquals(this.MappingsField, value) != true)) {
                    this.MappingsField = value;
                    this.RaisePropertyChanged("Mappings");
                }
            }
        }
    }
}
