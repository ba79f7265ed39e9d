using System.CodeDom.Compiler;
namespace AdmPwd.PDSUtils.PdsProxy
{
      
    [System.Runtime.Serialization.DataContractAttribute(Name="ResetPasswordResponse", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    internal class ResetPasswordResponse : ServiceResponse
    {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DNField;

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
    }
}
