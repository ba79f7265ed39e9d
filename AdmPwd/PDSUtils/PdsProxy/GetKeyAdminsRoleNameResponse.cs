using System.CodeDom.Compiler;
namespace AdmPwd.PDSUtils.PdsProxy
{
    [System.Runtime.Serialization.DataContractAttribute(Name="GetKeyAdminsRoleNameResponse", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    internal class GetKeyAdminsRoleNameResponse : ServiceResponse
    {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string KeyAdminRoleNameField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string KeyAdminRoleName {
            get {
                return this.KeyAdminRoleNameField;
            }
            set {
                if ((object.ReferenceEquals(this.KeyAdminRoleNameField, value) != true)) {
                    this.KeyAdminRoleNameField = value;
                    this.RaisePropertyChanged("KeyAdminRoleName");
                }
            }
        }
    }
}
