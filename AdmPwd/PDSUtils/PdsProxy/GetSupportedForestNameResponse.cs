using System.CodeDom.Compiler;
namespace AdmPwd.PDSUtils.PdsProxy
{
    [System.Runtime.Serialization.DataContractAttribute(Name="GetSupportedForestNameResponse", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    internal class GetSupportedForestNameResponse : ServiceResponse
    {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] ForestNamesField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string[] ForestNames {
            get {
                return this.ForestNamesField;
            }
            set {
                if ((object.ReferenceEquals(this.ForestNamesField, value) != true)) {
                    this.ForestNamesField = value;
                    this.RaisePropertyChanged("ForestNames");
                }
            }
        }
    }
}
