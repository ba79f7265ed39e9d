using System.CodeDom.Compiler;
namespace AdmPwd.PDSUtils.PdsProxy
{
    [System.Runtime.Serialization.DataContractAttribute(Name="IsPDSAdminResponse", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    internal class IsPDSAdminResponse : ServiceResponse
    {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsPDSAdminField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool IsPDSAdmin {
            get {
                return this.IsPDSAdminField;
            }
            set {
                if ((this.IsPDSAdminField.Equals(value) != true)) {
                    this.IsPDSAdminField = value;
                    this.RaisePropertyChanged("IsPDSAdmin");
                }
            }
        }
    }
}
