using System;
using System.CodeDom.Compiler;
namespace AdmPwd.PDSUtils.PdsProxy
{
    [System.Runtime.Serialization.DataContractAttribute(Name="GetEnvironmentStatusResponse", Namespace="http://schemas.datacontract.org/2004/07/AdmPwd.PDS")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    internal class GetEnvironmentStatusResponse : ServiceResponse
    {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime LicenseExpiresField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private uint LicensedMachinesField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private uint LicensedManagedAccountsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private uint MachineLicenseUsageField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private uint ManagedAccountsLicenseUsageField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private DomainStatus[] domainsField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal System.DateTime LicenseExpires {
            get {
                return this.LicenseExpiresField;
            }
            set {
                if ((this.LicenseExpiresField.Equals(value) != true)) {
                    this.LicenseExpiresField = value;
                    this.RaisePropertyChanged("LicenseExpires");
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal uint MachineLicenseUsage {
            get {
                return this.MachineLicenseUsageField;
            }
            set {
                if ((this.MachineLicenseUsageField.Equals(value) != true)) {
                    this.MachineLicenseUsageField = value;
                    this.RaisePropertyChanged("MachineLicenseUsage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal uint ManagedAccountsLicenseUsage {
            get {
                return this.ManagedAccountsLicenseUsageField;
            }
            set {
                if ((this.ManagedAccountsLicenseUsageField.Equals(value) != true)) {
                    this.ManagedAccountsLicenseUsageField = value;
                    this.RaisePropertyChanged("ManagedAccountsLicenseUsage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal DomainStatus[] domains {
            get {
                return this.domainsField;
            }
            set {
                if ((object.ReferenceEquals(this.domainsField, value) != true)) {
                    this.domainsField = value;
                    this.RaisePropertyChanged("domains");
                }
            }
        }
    }
}
