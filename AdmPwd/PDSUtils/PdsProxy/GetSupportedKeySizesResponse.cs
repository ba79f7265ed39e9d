using System.CodeDom.Compiler;
namespace AdmPwd.PDSUtils.PdsProxy
{
    [System.Runtime.Serialization.DataContractAttribute(Name="GetSupportedKeySizesResponse", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    internal class GetSupportedKeySizesResponse : ServiceResponse
    {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int[] KeySizeField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal int[] KeySize {
            get {
                return this.KeySizeField;
            }
            set {
                if ((object.ReferenceEquals(this.KeySizeField, value) != true)) {
                    this.KeySizeField = value;
                    this.RaisePropertyChanged("KeySize");
                }
            }
        }
    }
}
