using System;
using System.CodeDom.Compiler;
namespace AdmPwd.PDSUtils.PdsProxy
{
    [System.Runtime.Serialization.DataContractAttribute(Name="GetAdminPasswordResponse", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    internal class GetAdminPasswordResponse : ServiceResponse
    {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ComputerDNField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ComputerNameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime ExpirationTimeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private uint KeyIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PasswordField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private PwdInfo[] PasswordHistoryField;
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ComputerName {
            get {
                return this.ComputerNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ComputerNameField, value) != true)) {
                    this.ComputerNameField = value;
                    this.RaisePropertyChanged("ComputerName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal System.DateTime ExpirationTime {
            get {
                return this.ExpirationTimeField;
            }
            set {
                if ((this.ExpirationTimeField.Equals(value) != true)) {
                    this.ExpirationTimeField = value;
                    this.RaisePropertyChanged("ExpirationTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal uint KeyId {
            get {
                return this.KeyIdField;
            }
            set {
                if ((this.KeyIdField.Equals(value) != true)) {
                    this.KeyIdField = value;
                    this.RaisePropertyChanged("KeyId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Password {
            get {
                return this.PasswordField;
            }
            set {
                if ((object.ReferenceEquals(this.PasswordField, value) != true)) {
                    this.PasswordField = value;
                    this.RaisePropertyChanged("Password");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal PwdInfo[] PasswordHistory {
            get {
                return this.PasswordHistoryField;
            }
            set {
                if ((object.ReferenceEquals(this.PasswordHistoryField, value) != true)) {
                    this.PasswordHistoryField = value;
                    this.RaisePropertyChanged("PasswordHistory");
                }
            }
        }
    }
}
