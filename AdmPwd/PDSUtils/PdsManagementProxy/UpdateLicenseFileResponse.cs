namespace AdmPwd.PDSUtils.PdsManagementProxy {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="UpdateLicenseFileResponse", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.SerializableAttribute()]
    internal class UpdateLicenseFileResponse : AdmPwd.PDSUtils.PdsManagementProxy.ServiceResponse {
    }
}
