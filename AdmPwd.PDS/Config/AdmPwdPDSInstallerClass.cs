/*
 * Declares the settings enums stored in the configuration XML, the WCF operations a management
 * client can call on the service, and the enums used by service and utility code for identity type
 * and password complexity. The three complexity enums share names and the numbers 1 to 4, so a
 * numeric cast between them keeps each meaning. Adding or renumbering a member in one enum but not
 * the others breaks that mapping.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace AdmPwd.PDS.Config
{
    /// <summary>
    /// XmlEnum with no name makes XmlSerializer write each member's own name, so renaming a member
    /// changes the stored text and stops existing configuration from reading back.
    /// </summary>
    public enum CryptoType {
        
        [System.Xml.Serialization.XmlEnumAttribute()]
        CryptoAPI,
        
        [System.Xml.Serialization.XmlEnumAttribute()]
        CNG,
    }
    
    /// <summary>
    /// Values start at 1, so a field left at the default 0 matches no member of this enum.
    /// </summary>
    public enum PasswordComplexity {
        
        [System.Xml.Serialization.XmlEnumAttribute()]
        Large = 1,
        
        [System.Xml.Serialization.XmlEnumAttribute()]
        LargeSmall = 2,
        
        [System.Xml.Serialization.XmlEnumAttribute()]
        LargeSmallNum = 3,
        
        [System.Xml.Serialization.XmlEnumAttribute()]
        LargeSmallNumSpec = 4,
    }
    
    public enum PathType {
        
        [System.Xml.Serialization.XmlEnumAttribute()]
        Relative,
        
        [System.Xml.Serialization.XmlEnumAttribute()]
        Absolute,
    }
}

namespace AdmPwd.PDS
{
	/// <summary>
	/// The contract namespace qualifies every message on the wire, so client and service must use
	/// the same string. Changing it stops existing clients from matching these operations.
	/// </summary>
	[ServiceContract(Namespace = "http://schemas.lanvetec.com/services/AdmPwdPDS")]
	internal interface IPdsManagement
	{
		/// <summary>
		/// Each operation lists ServiceFault as a fault contract, so a client receives errors
		/// raised as that type as a typed FaultException&lt;ServiceFault&gt; instead of a general
		/// fault.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		AddSupportedForestResponse AddSupportedForest(AddSupportedForestRequest rq);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		RemoveSupportedForestResponse RemoveSupportedForest(RemoveSupportedForestRequest rq);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		GetSupportedForestResponse GetSupportedForest(GetSupportedForestRequest rq);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		SetSupportedForestResponse SetSupportedForest(SetSupportedForestRequest rq);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		AddSidMappingResponse AddSidMapping(AddSidMappingRequest rq);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		GetSidMappingResponse GetSidMapping(GetSidMappingRequest rq);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		SetSidMappingResponse SetSidMapping(SetSidMappingRequest rq);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		RemoveSidMappingResponse RemoveSidMapping(RemoveSidMappingRequest rq);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		AddMandatoryGroupResponse AddMandatoryGroup(AddMandatoryGroupRequest rq);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		GetMandatoryGroupResponse GetMandatoryGroup(GetMandatoryGroupRequest rq);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		RemoveMandatoryGroupResponse RemoveMandatoryGroup(RemoveMandatoryGroupRequest rq);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		AddManagedAccountsContainerResponse AddManagedAccountContainer(AddManagedAccountsContainerRequest rq);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		GetManagedAccountsContainerResponse GetManagedAccountContainer(GetManagedAccountsContainerRequest rq);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		SetManagedAccountsContainerResponse SetManagedAccountContainer(SetManagedAccountsContainerRequest rq);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		RemoveManagedAccountsContainerResponse RemoveManagedAccountContainer(RemoveManagedAccountsContainerRequest rq);

		/// <summary>
		/// The license, autodiscover domain, DNS, access control, managed accounts parameters and
		/// role name getters take no request object. Every other operation takes one request and
		/// returns a matching response type.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		GetLicenseResponse GetLicenseInfo();

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		UpdateLicenseFileResponse UpdateLicenseFile(UpdateLicenseFileRequest rq);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		GetAutodiscoverDomainResponse GetAutodiscoverDomain();

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		AddAutodiscoverDomainResponse AddAutodiscoverDomain(AddAutodiscoverDomainRequest rq);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		RemoveAutodiscoverDomainResponse RemoveAutodiscoverDomain(RemoveAutodiscoverDomainRequest rq);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		GetDnsParametersResponse GetDnsParameters();

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		UpdateDnsParametersResponse UpdateDnsParameters(UpdateDnsParametersRequest rq);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		TransferPdsAdminRoleResponse TransferPdsAdminRole(TransferPdsAdminRoleRequest rq);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		GetAccessControlParametersResponse GetAccessControlParameters();

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		UpdateAccessControlParametersResponse UpdateAccessControlParameters(UpdateAccessControlParametersRequest rq);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		GetManagedAccountsParametersResponse GetManagedAccountsParameters();

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		UpdateManagedAccountsParametersResponse UpdateManagedAccountsParameters(UpdateManagedAccountsParametersRequest rq);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		GetPdsRoleNameResponse GetPdsAdminsRoleName();
	}
	/// <summary>
	/// DataContract serialization sends these members by name, and only members marked EnumMember
	/// are accepted; both members here are marked.
	/// </summary>
	[DataContract]
	public enum IdentityType
	{
		[EnumMember]
		ComputerLocalAdmin,
		[EnumMember]
		ManagedDomainAccount
	}
	/// <summary>
	/// Only Large has an explicit value, so the rest follow as 2, 3 and 4, matching the numbers in
	/// the Config enum.
	/// </summary>
	[DataContract]
	public enum Complexity
	{
		[EnumMember]
		Large = 1,
		[EnumMember]
		LargeSmall,
		[EnumMember]
		LargeSmallNum,
		[EnumMember]
		LargeSmallNumSpec
	}
}

namespace AdmPwd.Utils
{
	public enum PasswordComplexity
	{
		Large = 1,
		LargeSmall,
		LargeSmallNum,
		LargeSmallNumSpec
	}
}
