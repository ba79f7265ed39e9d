namespace AdmPwd.PDSUtils.PdsManagementProxy {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetPdsRoleNameResponse", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.SerializableAttribute()]
    internal class GetPdsRoleNameResponse : AdmPwd.PDSUtils.PdsManagementProxy.ServiceResponse {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PdsAdminRoleNameField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string PdsAdminRoleName {
            get {
                return this.PdsAdminRoleNameField;
            }
            set {
                if ((object.ReferenceEquals(this.PdsAdminRoleNameField, value) != true)) {
                    this.PdsAdminRoleNameField = value;
                    this.RaisePropertyChanged("PdsAdminRoleName");
                }
            }
        }
    }
}
