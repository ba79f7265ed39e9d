namespace AdmPwd.PDSUtils.PdsProxy {
    using System.Runtime.Serialization;
    using System;

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.Runtime.Serialization.DataContractAttribute(Name="IsKeyAdminResponse", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
internal class IsKeyAdminResponse : ServiceResponse {
    
    [System.Runtime.Serialization.OptionalFieldAttribute()]
    private bool IsKeyAdminField;
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    internal bool IsKeyAdmin {
        get {
            return this.IsKeyAdminField;
        }
        set {
            if ((this.IsKeyAdminField.Equals(value) != true)) {
                this.IsKeyAdminField = value;
                this.RaisePropertyChanged("IsKeyAdmin");
            }
        }
    }
}
}
