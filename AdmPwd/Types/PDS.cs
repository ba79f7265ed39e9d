/*
 * Plain data types passed between the password service client and its callers. They cover public
 * keys, permissions, password records in plain-string and SecureString variants built on shared
 * base classes, license and domain status, and grouped configuration parameters. Also here are the
 * autodiscovery exception and PdsEndpoint, whose ordering by priority drives the sort in
 * GetAutodiscoverData.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Security;
using System.Security.Principal;


namespace AdmPwd.Types
{
	public class PublicKey
	{
		public uint ID { get; set; }
		public string Key { get; set; }
		public int Size { get; set; }
		public string Type { get; set; }

		public PublicKey(uint id, string key, int size, string type)
		{
			ID = id;
			Key = key;
			Size = size;
			Type = type;
		}
	}

	public class UserPermissionStats
	{
		public string UserName { get; set; }
		/// <summary>
		/// Starts as an empty list, so callers can add entries without a null check.
		/// </summary>
		public List<PermissionEntry> Permissions = new List<PermissionEntry> { };
	}

	public class PermissionEntry
	{
		public string AccessType { get; set; }
		public string PermissionType { get; set; }
		public string Identity { get; set; }
		public PermissionEntry(string accType, string permType, string id)
		{
			AccessType = accType;
			PermissionType = permType;
			Identity = id;
		}
	}

	public class KeySize
	{
		public int Size { get; set; }

		public KeySize(int size)
		{
			Size = size;
		}
	}

	public class Role
	{
		public string Name { get; set; }

		public Role(string name)
		{
			Name = name;
		}
	}

	public class PasswordResetStatus
	{
		public string Name;
		public string DistinguishedName;

		public PasswordResetState Status;

		public PasswordResetStatus(string accountName, string dn, PasswordResetState state)
		{
			Name = accountName;
			DistinguishedName = dn;
			Status = state;
		}
	}

	public class PasswordInfoBase
	{
		public string Name;
		public string DistinguishedName;
		public DateTime ExpirationTimestamp;
		public uint KeyId;
	}
	public class PasswordInfo : PasswordInfoBase
	{
		public string Password;
		public List<PasswordHistory> PasswordHistory = new List<PasswordHistory>();
	}

	public class SecurePasswordInfo : PasswordInfoBase
	{
		/// <summary>
		/// Starts empty, so the password is built by appending characters.
		/// </summary>
		public SecureString Password = new SecureString();
		public List<SecurePasswordHistory> PasswordHistory = new List<SecurePasswordHistory>();
	}

	public class PasswordHistoryBase
	{
		public DateTime ValidSince { get; set; }
		public DateTime ValidUntil { get; set; }
		public uint KeyId { get; set; }
	}
	public class SecurePasswordHistory : PasswordHistoryBase
	{
		public SecureString Password { get; set; } = new SecureString();
	}
	public class PasswordHistory : PasswordHistoryBase
	{
		public string Password { get; set; }

		/// <summary>
		/// Returns the password text itself, so formatting a history entry yields the password.
		/// </summary>
		public override string ToString()
		{
			return Password;
		}
	}

	public class EnvironmentStatus
	{
		public uint LicensedMachines;

		public uint MachineLicenseUsage;

		public uint LicensedManagedAccounts;

		public uint ManagedAccountsLicenseUsage;

		public DateTime LicenseExpires;

		public List<DomainStatus> Domains = new List<DomainStatus>();
	}

	public class DomainStatus
	{
		public string Name;
		public uint ManagedMachines;
		public uint ManagedMachinesTotal;
		public uint ManagedAccounts;
		/// <summary>
		/// Produces "Name:ManagedMachines:ManagedAccounts", e.g. "contoso.com:12:3";
		/// ManagedMachinesTotal is not included.
		/// </summary>
		public override string ToString()
		{
			return String.Format("{0}:{1}:{2}", Name, ManagedMachines, ManagedAccounts);
		}
	}

	/// <summary>
	/// Thrown by GetAutodiscoverData when the SRV name does not exist, letting callers tell a
	/// missing record apart from other DNS failures (Win32Exception).
	/// </summary>
	public class AutodiscoverException : Exception
	{
		public AutodiscoverException(string message) : base(message) { }
	}

	public class PDSException : Exception
	{

		public IssueType IssueCode;
		public string Issue;
		public string Details;
		public List<string> AdditionalInformation;

		/// <summary>
		/// Only AdditionalInformation is initialized here; IssueCode, Issue and Details keep their
		/// defaults until a caller sets them.
		/// </summary>
		public PDSException(string message, Exception ex) : base(message, ex)
		{
			AdditionalInformation = new List<string>();
		}
	}

	public class SupportedForest
	{
		public string ForestName { get; set; }
		public NetworkCredential User { get; set; }
		public UInt32? KeyId { get; set; }
		public bool OverrideForestName { get; set; }

		public SupportedForest() { }

		public SupportedForest(string forestName, NetworkCredential user, UInt32? keyId, bool overrideForestName)
		{
			ForestName = forestName;
			User = user;
			KeyId = keyId;
			OverrideForestName = overrideForestName;
		}
	}

	public class ManagedAccountsContainer
	{
		public string DN { get; set; }
		public uint PasswordAge { get; set; }
		public PasswordComplexity Complexity { get; set; }
		public bool PasswordHistory { get; set; }
		public uint PasswordHistoryLength { get; set; }
		public uint PasswordLength { get; set; }
		public UInt32? KeyId { get; set; }

		public ManagedAccountsContainer() { }

		/// <summary>
		/// PasswordHistory is not set by this constructor and stays false.
		/// </summary>
		public ManagedAccountsContainer(string dn, uint passwordAge, uint passwordLength, PasswordComplexity complexity, uint passwordHistoryLength, UInt32? keyId)
		{
			DN = dn;
			PasswordAge = passwordAge;
			PasswordLength = passwordLength;
			Complexity = complexity;
			PasswordHistoryLength = passwordHistoryLength;
			KeyId = keyId;
		}
	}

	public class SidMapping
	{
		public SecurityIdentifier PrimarySid { get; set; }
		public SecurityIdentifier MappedSid { get; set; }
		public string Description { get; set; }

		public SidMapping() { }

		public SidMapping(SecurityIdentifier primarySid, SecurityIdentifier mappedSid, string description)
		{
			PrimarySid = primarySid;
			MappedSid = mappedSid;
			Description = description;
		}
	}

	public class ManagedAccountsParameters
	{
		public uint ManagementInterval { get; set; }
	}

	public class DnsParameters
	{
		public byte Priority { get; set; }
		public int RegistrationInterval { get; set; }
		public UInt16 Ttl { get; set; }
		public bool UnregisterOnShutdown { get; set; }
		public UInt16 Weight { get; set; }
	}

	public class AccessControlParameters
	{
		public bool HonorAllExtendedRights { get; set; }
		public bool HonorFullControl { get; set; }
		public bool HonorLocalGroupsFromRemoteComputerDomain { get; set; }
	}

	public class LicenseParameters
	{
		public string LicenseFilePath { get; set; }
		public DateTime ExpiresOn { get; set; }
		public uint LicensedSeats { get; set; }
		public uint LicensedManagedAccounts { get; set; }
		public string Forest { get; set; }
	}

	public class PdsEndpoint : IComparable<PdsEndpoint>
	{
		public string Host;
		public UInt16 Port;
		public UInt16 Priority;
		public UInt16 Weight;
		public UInt32 TTL;
		/// <summary>
		/// Orders by Priority alone, so equal priorities compare as 0 whatever their Weight; any
		/// endpoint compares greater than null.
		/// </summary>
		public int CompareTo(PdsEndpoint other)
		{
			if (other == null)
			{
				return 1;
			}
			else
			{
				return this.Priority.CompareTo(other.Priority);
			}
		}
		/// <summary>
		/// Both constructors set this to true, and nothing in the shown code clears it.
		/// </summary>
		public Boolean isAlive = true;
		public PdsEndpoint(string host, UInt16 port, UInt16 priority, UInt16 weight, UInt32 ttl)
		{
			Host = host;
			Port = port;
			Priority = priority;
			Weight = weight;
			TTL = ttl;
			isAlive = true;
		}
		/// <summary>
		/// Fixed defaults for endpoints not built from an SRV record: with priority 100, such an
		/// endpoint sorts after any endpoint with a lower priority, e.g. an SRV entry with priority
		/// 0.
		/// </summary>
		public PdsEndpoint(string host, UInt16 port)
		{
			Host = host;
			Port = port;
			Priority = 100;
			Weight = 100;
			TTL = 1200;
			isAlive = true;
		}
	}
}
