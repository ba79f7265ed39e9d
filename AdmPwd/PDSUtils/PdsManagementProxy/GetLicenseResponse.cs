namespace AdmPwd.PDSUtils.PdsManagementProxy {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetLicenseResponse", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.SerializableAttribute()]
    internal class GetLicenseResponse : AdmPwd.PDSUtils.PdsManagementProxy.ServiceResponse {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LicenseFilePathField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime ExpiresOnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LicensedForestField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private uint LicensedMachinesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private uint LicensedManagedAccountsField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string LicenseFilePath {
            get {
                return this.LicenseFilePathField;
            }
            set {
                if ((object.ReferenceEquals(this.LicenseFilePathField, value) != true)) {
                    this.LicenseFilePathField = value;
                    this.RaisePropertyChanged("LicenseFilePath");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal System.DateTime ExpiresOn {
            get {
                return this.ExpiresOnField;
            }
            set {
                if ((this.ExpiresOnField.Equals(value) != true)) {
                    this.ExpiresOnField = value;
                    this.RaisePropertyChanged("ExpiresOn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string LicensedForest {
            get {
                return this.LicensedForestField;
            }
            set {
                if ((object.ReferenceEquals(this.LicensedForestField, value) != true)) {
                    this.LicensedForestField = value;
                    this.RaisePropertyChanged("LicensedForest");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal uint LicensedMachines {
            get {
                return this.LicensedMachinesField;
            }
            set {
                if ((this.LicensedMachinesField.Equals(value) != true)) {
                    this.LicensedMachinesField = value;
                    this.RaisePropertyChanged("LicensedMachines");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal uint LicensedManagedAccounts {
            get {
                return this.LicensedManagedAccountsField;
            }
            set {
                if ((this.LicensedManagedAccountsField.Equals(value) != true)) {
                    this.LicensedManagedAccountsField = value;
                    this.RaisePropertyChanged("LicensedManagedAccounts");
                }
            }
        }
    }
}
