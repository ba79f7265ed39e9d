/*
 * Base for the service's response types. It holds no data of its own but supplies ExtensionData
 * for carrying unknown elements through, and the PropertyChanged plumbing that each derived setter
 * calls.
 */
namespace AdmPwd.PDSUtils.PdsProxy
{
    // The KnownType list lets the data contract serializer build the derived response named in the
    // message wherever a ServiceResponse is declared; a new response subclass must be added here
    // or its messages fail to deserialize.
    [System.Runtime.Serialization.DataContractAttribute(Name="ServiceResponse", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ResetPasswordResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GetAdminPasswordResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ResetAdminPasswordResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GenerateKeyPairResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(IsPDSAdminResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GetPublicKeyResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GetPublicKeysResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GetSupportedKeySizesResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GetKeyAdminsRoleNameResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GetUserPermissionsResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GetEnvironmentStatusResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GetSupportedForestNameResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GetPasswordResponse))]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    internal class ServiceResponse : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        // Excluded from binary serialization; the data contract serializer reaches it only through
        // ExtensionData.
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        // Protected so derived setters can report changes; the handler is read into a local once,
        // so a concurrent unsubscribe between the check and the call cannot yield a null
        // invocation.
        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
