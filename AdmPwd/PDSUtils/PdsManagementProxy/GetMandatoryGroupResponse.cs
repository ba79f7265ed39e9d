namespace AdmPwd.PDSUtils.PdsManagementProxy {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetMandatoryGroupResponse", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.SerializableAttribute()]
    internal class GetMandatoryGroupResponse : AdmPwd.PDSUtils.PdsManagementProxy.ServiceResponse {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] MandatoryGroupsField;
        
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
    }
}
