/*
 * Defines the data contracts exchanged with the PDS service. They cover request and response pairs
 * for reading and resetting computer and managed account passwords, key management, supported
 * forests, user permissions and environment status, plus the report clients send. Most responses
 * derive from the empty ServiceResponse, though the two managed account responses do not.
 * DataContractSerializer runs no constructors or field initializers when deserializing, so
 * defaults such as an empty ForestDnsName or a new list hold only for objects built in code. A
 * member missing from an incoming message arrives as null, false or zero.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace AdmPwd.PDS
{
  [DataContract]
  public class KeyInfo
  {
    [DataMember]
    public uint ID;

    [DataMember]
    public string Type;

    [DataMember]
    public int Size;

    [DataMember]
    public string Key;
  }

  /// <summary>
  /// Carries an issue code with its text and details; AdditionalInfo has no initializer, so it can
  /// be null.
  /// </summary>
  [DataContract]
  public class ServiceFault
  {
    [DataMember]
    public IssueType IssueCode;

    [DataMember]
    public string Issue;

    [DataMember]
    public string Details;

    [DataMember]
    public List<string> AdditionalInfo;
  }

  [DataContract]
  public class ServiceResponse
  {
  }

  /// <summary>
  /// One password entry, valid from ValidSince to ValidUntil, with the id of its key.
  /// </summary>
  [DataContract]
  public class PwdInfo
  {
    [DataMember]
    public DateTime ValidSince;

    [DataMember]
    public DateTime ValidUntil;

    [DataMember]
    public string Password;

    [DataMember]
    public uint KeyId;
  }

  [DataContract]
  public class SupportedForrest
  {
    [DataMember]
    public string ForestName;

    [DataMember]
    public string User;

    [DataMember]
    public string Password;

    /// <summary>
    /// Nullable, so a forest can be sent with no key id at all, which is distinct from an id of
    /// zero.
    /// </summary>
    [DataMember]
    public uint? KeyId;
  }


  [DataContract]
  public class GetAdminPasswordRequest
  {
    [DataMember]
    public string ComputerName;

    [DataMember]
    public bool IncludePasswordHistory = false;
    [DataMember]
    public bool ComputerIsDeleted = false;
    [DataMember]
    public string ForestDnsName = String.Empty;
  }

  [DataContract]
  public class GetAdminPasswordResponse: ServiceResponse
  {
    [DataMember]
    public string ComputerDN;

    [DataMember]
    public string ComputerName;

    [DataMember]
    public string Password;

    [DataMember]
    public DateTime ExpirationTime;

    [DataMember]
    public uint KeyId;

    /// <summary>
    /// Starts empty for responses built in code, so history entries can be added without a null
    /// check.
    /// </summary>
    [DataMember]
    public List<PwdInfo> PasswordHistory = new List<PwdInfo>();
  };

  [DataContract]
  public class ResetAdminPasswordRequest
  {
    [DataMember]
    public string ComputerName;

    [DataMember]
    public DateTime WhenEffective;

    [DataMember]
    public string ForestDnsName = String.Empty;
  }

  [DataContract]
  public class ResetAdminPasswordResponse: ServiceResponse
  {
    [DataMember]
    public string ComputerDN;
  };


  [DataContract]
  public class GenerateKeyPairRequest
  {
    [DataMember]
    public int KeySize;
  }

  [DataContract]
  public class GenerateKeyPairResponse: ServiceResponse
  {
    [DataMember]
    public KeyInfo Key;
  };


  [DataContract]
  public class IsPDSAdminResponse: ServiceResponse
  {
    [DataMember]
    public bool IsPDSAdmin;
  }

  [DataContract]
  public class GetPublicKeyRequest
  {
    [DataMember]
    public uint KeyId;
  }

  [DataContract]
  public class GetPublicKeyResponse: ServiceResponse
  {
    /// <summary>
    /// Creates Key so code filling the response can set its fields directly; this does not run when
    /// the response is deserialized.
    /// </summary>
    public GetPublicKeyResponse() : base()
    {
      Key = new KeyInfo();
    }

    [DataMember]
    public KeyInfo Key;
  }

  [DataContract]
  public class GetPublicKeysRequest
  {
  }

  [DataContract]
  public class GetPublicKeysResponse: ServiceResponse
  {
    [DataMember]
    public List<KeyInfo> Keys;
  }

  [DataContract]
  public class GetSupportedKeySizesResponse: ServiceResponse
  {
    /// <summary>
    /// An array of supported sizes, not a single value.
    /// </summary>
    [DataMember]
    public int[] KeySize;
  }

  [DataContract]
  public class GetSupportedForestsRequest
  {
    [DataMember]
    public bool isReturnCredentials = false;
  }

  [DataContract]
  public class GetSupportedForestsResponse: ServiceResponse
  {
    [DataMember]
    public SupportedForrest[] Forests;
  }

  [DataContract]
  public class UpsertSupportedForestRequest
  {
    [DataMember]
    public SupportedForrest UpsertForest;
  }

  [DataContract]
  public class UpsertSupportedForestResponse: ServiceResponse
  {
    [DataMember]
    public SupportedForrest Forest;
  }

  [DataContract]
  public class GetKeyAdminsRoleNameResponse: ServiceResponse
  {
    [DataMember]
    public string KeyAdminRoleName;
  }

  [DataContract]
  public class GetUserPermissionsRequest
  {
    [DataMember]
    public string UserUpn;

    [DataMember]
    public string ComputerName;

    [DataMember]
    public string ForestDnsName = String.Empty;
  }
  [DataContract]
  public class GetUserPermissionsResponse : ServiceResponse
  {
    [DataMember]
    public string User;
    /// <summary>
    /// Starts empty so entries can be appended at once; each entry pairs an identity with an access
    /// and a permission type.
    /// </summary>
    [DataMember]
    public List<PermissionStatsEntry> Permissions = new List<PermissionStatsEntry>();
  }
  [DataContract]
  public class PermissionStatsEntry
  {
    [DataMember]
    public String AccessType;

    [DataMember]
    public String PermissionType;

    [DataMember]
    public String Identity;
  }

  [DataContract]
  public class GetEnvironmentStatusRequest
  {
  }

  [DataContract]
  public class GetEnvironmentStatusResponse : ServiceResponse
  {
    /// <summary>
    /// Holds one entry per domain, next to the license limits and usage reported for the whole
    /// environment.
    /// </summary>
    [DataMember]
    public List<DomainStatus> domains;

    [DataMember]
    public uint LicensedMachines;

    [DataMember]
    public uint MachineLicenseUsage;

    [DataMember]
    public uint LicensedManagedAccounts;

    [DataMember]
    public uint ManagedAccountsLicenseUsage;

    [DataMember]
    public DateTime LicenseExpires;
  }

  [DataContract]
  public class DomainStatus
  {
    [DataMember]
    public string DomainName;

    [DataMember]
    public uint ManagedMachines;

    [DataMember]
    public uint ManagedMachinesTotal;

    [DataMember]
    public uint ManagedAccounts;
  }

  [DataContract]
  public class GetManagedAccountPasswordRequest
  {
    [DataMember]
    public string AccountName;

    [DataMember]
    public bool IncludePasswordHistory = false;
    [DataMember]
    public string ForestDnsName = String.Empty;

  }

  [DataContract]
  public class GetManagedAccountPasswordResponse
  {
    [DataMember]
    public string DN;

    [DataMember]
    public string AccountName;

    [DataMember]
    public string Password;

    [DataMember]
    public DateTime ExpirationTime;

    [DataMember]
    public uint KeyID;

    /// <summary>
    /// Starts empty in code, as in the computer password response.
    /// </summary>
    [DataMember]
    public List<PwdInfo> PasswordHistory = new List<PwdInfo>();
  }

  [DataContract]
  public class ResetManagedAccountPasswordRequest
  {
    [DataMember]
    public string AccountName;

    [DataMember]
    public DateTime WhenEffective;

    [DataMember]
    public string ForestDnsName = String.Empty;
  }

  [DataContract]
  public class ResetManagedAccountPasswordResponse
  {
    [DataMember]
    public string AccountDN;
  }

  /// <summary>
  /// Members are numbered 0, 1 and 2 in order and are sent by name; the reporting service maps each
  /// one to a different event.
  /// </summary>
  [DataContract]
  public enum OperationSeverity
  {
    [EnumMember]
    Success,

    [EnumMember]
    Warning,

    [EnumMember]
    Error
  }

  /// <summary>
  /// The reporting service logs all four members and adds the sender's address itself.
  /// </summary>
  [DataContract]
  public class ClientReport
  {
    //All DataMember fields MUST define mutually exclusive Order attributes to keep backward- and forward-compatibility between different interface version
    //Any field/property MUST NOT change its Order assigned between different interface versions

    [DataMember(Order = 1)]
    public string Name;

    [DataMember(Order = 2)]
    public string Operation;

    [DataMember(Order = 3)]
    public OperationSeverity Severity;

    /// <summary>
    /// Passed unchanged into the client activity event.
    /// </summary>
    [DataMember(Order = 4)]
    public uint StatusCode;
  }
}
