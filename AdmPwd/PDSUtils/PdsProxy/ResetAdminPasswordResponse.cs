using System.CodeDom.Compiler;
namespace AdmPwd.PDSUtils.PdsProxy
{
    [System.Runtime.Serialization.DataContractAttribute(Name="ResetAdminPasswordResponse", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    internal class ResetAdminPasswordResponse : ServiceResponse
    {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ComputerDNField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ComputerDN {
            get {
                return this.ComputerDNField;
            }
            set {
                if ((object.ReferenceEquals(this.ComputerDNField, value) != true)) {
                    this.ComputerDNField = value;
                    this.RaisePropertyChanged("ComputerDN");
                }
            }
        }
    }
}
