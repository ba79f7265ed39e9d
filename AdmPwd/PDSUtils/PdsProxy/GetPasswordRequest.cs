/*
 * Carries the parameters of a password lookup to the service as a data contract: the identity to
 * look up, its forest, its kind, and whether deleted objects and password history are wanted. Each
 * setter stores the new value and raises PropertyChanged with the member's name only when the
 * value differs. Elements the serializer has no member for are kept in ExtensionData, so they
 * survive being read and sent again.
 */
namespace AdmPwd.PDSUtils.PdsProxy
{
    
    
    [System.Runtime.Serialization.DataContractAttribute(Name="GetPasswordRequest", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    internal class GetPasswordRequest : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        
        /// <summary>
        /// Marked NonSerialized so binary serialization under the Serializable attribute skips it;
        /// the data contract serializer reaches it only through ExtensionData.
        /// </summary>
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ForestDnsNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IdentityField;

        /// <summary>
        /// A bool left unset is serialized as false, so the request asks for no history unless this
        /// is set.
        /// </summary>
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IncludePasswordHistoryField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsDeletedField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private IdentityType TypeField;
        
        /// <summary>
        /// Hidden from property grids; the data contract serializer stores elements it has no
        /// member for here and writes them back when serializing.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ForestDnsName {
            get {
                return this.ForestDnsNameField;
            }
            set {
                // Strings are compared by reference, not content, so assigning an equal but
                // distinct string instance still raises PropertyChanged.
                if ((object.ReferenceEquals(this.ForestDnsNameField, value) != true)) {
                    this.ForestDnsNameField = value;
                    this.RaisePropertyChanged("ForestDnsName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Identity {
            get {
                return this.IdentityField;
            }
            set {
                if ((object.ReferenceEquals(this.IdentityField, value) != true)) {
                    this.IdentityField = value;
                    this.RaisePropertyChanged("Identity");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool IncludePasswordHistory {
            get {
                return this.IncludePasswordHistoryField;
            }
            set {
                // Value members are compared with Equals, so setting the current value again
                // raises no event.
                if ((this.IncludePasswordHistoryField.Equals(value) != true)) {
                    this.IncludePasswordHistoryField = value;
                    this.RaisePropertyChanged("IncludePasswordHistory");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool IsDeleted {
            get {
                return this.IsDeletedField;
            }
            set {
                if ((this.IsDeletedField.Equals(value) != true)) {
                    this.IsDeletedField = value;
                    this.RaisePropertyChanged("IsDeleted");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal IdentityType Type {
            get {
                return this.TypeField;
            }
            set {
                if ((this.TypeField.Equals(value) != true)) {
                    this.TypeField = value;
                    this.RaisePropertyChanged("Type");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Copies the delegate to a local first, so a handler removed on another thread between the
        /// null check and the call cannot cause a null invocation; with no subscribers it does
        /// nothing.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
