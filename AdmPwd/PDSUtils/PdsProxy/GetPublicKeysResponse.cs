using System.CodeDom.Compiler;
namespace AdmPwd.PDSUtils.PdsProxy
{
    [System.Runtime.Serialization.DataContractAttribute(Name="GetPublicKeysResponse", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    internal class GetPublicKeysResponse : ServiceResponse
    {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private KeyInfo[] KeysField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal KeyInfo[] Keys {
            get {
                return this.KeysField;
            }
            set {
                if ((object.ReferenceEquals(this.KeysField, value) != true)) {
                    this.KeysField = value;
                    this.RaisePropertyChanged("Keys");
                }
            }
        }
    }
}
