/*
 * Implements the password service's operations. Each password call turns a missing forest name
 * into an empty string, checks the forest, finds the computer's directory entry, checks the
 * caller's rights on it, then reads or resets the password and logs the result. Key operations go
 * to a key store loaded by type name from the PDS configuration section. That section also
 * supplies the access-control switches and the key admin role. Every operation reports failure as
 * a FaultException carrying a ServiceFault, so clients receive an issue code rather than a raw
 * exception. The validation helpers throw those faults themselves, and the callers' catch blocks
 * log them and pass them on.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Runtime.Remoting;
using System.Security.Cryptography;
using System.Security.Principal;
using System.ServiceModel;
using System.Xml;
using AdmPwd.PDS.KeyStore;
using AdmPwd.Types;
using AdmPwd.Utils;

namespace AdmPwd.PDS
{
    /// <summary>
    /// One instance with multiple concurrency serves every call, so calls can run at the same time
    /// against the shared keyStore and _config fields.
    /// </summary>
    [ServiceBehavior(Namespace = "http://schemas.lanvetec.com/services/AdmPwdPDS", InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class AdmPwdPds : IAdmPwdPds
    {
        /// <summary>
        /// The constructor creates this from the configured assembly and type; if that type does
        /// not implement IKeyStore, the as cast leaves it null.
        /// </summary>
        protected IKeyStore keyStore;
        /// <summary>
        /// Read once, when the instance is built, from the PDS configuration section; it holds the
        /// key store type, license file, key admin role and access-control options.
        /// </summary>
        protected AdmPwd.PDS.Config.PDS _config = (AdmPwd.PDS.Config.PDS)ConfigurationManager.GetSection("PDS");

        public AdmPwdPds()
        {
            // Loads the key store by the assembly and type name in configuration, then unwraps the
            // returned handle to reach the object.
            ObjectHandle handle = Activator.CreateInstance(_config.KeyStore.Assembly, _config.KeyStore.TypeName);
            keyStore = handle.Unwrap() as IKeyStore;
            // Only this one type name, compared without regard to case, gets a license check and
            // an Initialize call; any other key store is used as created.
            if (string.Compare(_config.KeyStore.TypeName, "AdmPwd.PDS.KeyStores.CryptomathicCSGKeyStore", StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                // Initialize receives 1 when the license check returns OK and 0 for any other
                // status; the event log records which case occurred.
                if (CheckKeyStoreLicense(_config.License.File, _config.KeyStore.TypeName) == LicenseStatus.OK)
                {
                    keyStore.Initialize(1);
                    Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_LIC_ADDON_VALIDATED("KeyStore", _config.KeyStore.TypeName);
                    return;
                }
                keyStore.Initialize(0);
                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_LIC_ADDON_NOT_VALIDATED("KeyStore", _config.KeyStore.TypeName);
            }
        }

        /// <summary>
        /// Reads the license XML and reports whether it grants a key store license for the given
        /// type. Only a missing file becomes a status; other load errors propagate. A root without
        /// a version attribute counts as TamperedWith, and a missing keystore_license entry or a
        /// type mismatch counts as NotFound.
        /// </summary>
        protected LicenseStatus CheckKeyStoreLicense(string licenseFile, string keyStoreTypeName)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading does not fetch external resources that the file refers to.
            doc.XmlResolver = null;
            try
            {
                doc.PreserveWhitespace = false;
                doc.Load(licenseFile);
            }
            catch (System.IO.FileNotFoundException)
            {
                return LicenseStatus.FileNotFound;
            }
            XmlNode licenseData = doc.SelectSingleNode("/licenseData");
            if (licenseData == null || licenseData.Attributes["version"] == null)
            {
                return LicenseStatus.TamperedWith;
            }
            XmlNode license = doc.SelectSingleNode("/licenseData/licenses/license[@sku='keystore_license']");
            if (license == null)
            {
                return LicenseStatus.NotFound;
            }
            // The leading dot means the license must match a whole last segment of the name:
            // keyStoreType Foo accepts A.B.Foo but not A.B.MyFoo.
            if (keyStoreTypeName.EndsWith("." + license.Attributes["keyStoreType"].Value))
            {
                return LicenseStatus.OK;
            }
            return LicenseStatus.NotFound;
        }

        /// <summary>
        /// Throws a typed fault unless the lookup gave a usable, licensed computer: none found,
        /// more than one live match, or a name the domain map will not serve. A deleted-object
        /// lookup may return several entries, and callers then use the first.
        /// </summary>
        protected void ValidateComputer(string computerName, List<string> results, bool isDeleted = false)
        {
            if (results.Count == 0)
            {
                ServiceFault notFound = new ServiceFault() { IssueCode = IssueType.ComputerNotFound, Issue = "Computer not found", Details = computerName };
                throw new FaultException<ServiceFault>(notFound, new FaultReason(notFound.Issue));
            }
            if (results.Count > 1 && !isDeleted)
            {
                ServiceFault ambiguous = new ServiceFault();
                ambiguous.IssueCode = IssueType.ComputerAmbiguous;
                ambiguous.Issue = "Computer name ambiguous";
                ambiguous.Details = computerName;
                ambiguous.AdditionalInfo = new List<string>();
                // At most 101 DNs are attached: count reaches 101 after the 101st add and the loop
                // stops, so 150 matches yield 101 entries.
                int count = 0;
                foreach (string dn in results)
                {
                    ambiguous.AdditionalInfo.Add(dn);
                    if (++count > 100)
                    {
                        break;
                    }
                }
                throw new FaultException<ServiceFault>(ambiguous, new FaultReason(ambiguous.Issue));
            }
            // Runs after the match checks, so an unknown or ambiguous name is reported before
            // licensing is consulted.
            if (!DomainMap.Instance.ShallFulfillRequest(computerName))
            {
                ServiceFault notLicensed = new ServiceFault() { IssueCode = IssueType.ComputerNotLicensed, Issue = "Computer not licensed", Details = computerName };
                throw new FaultException<ServiceFault>(notLicensed, new FaultReason(notLicensed.Issue));
            }
        }

        /// <summary>
        /// Faults with ForestNotSupported when the domain map does not support the named forest;
        /// callers pass an empty string when a request has no forest.
        /// </summary>
        protected void ValidateForest(string forestDnsName)
        {
            if (!DomainMap.Instance.IsForestSupported(forestDnsName))
            {
                ServiceFault fault = new ServiceFault() { IssueCode = IssueType.ForestNotSupported, Issue = "Forest not supported", Details = forestDnsName };
                throw new FaultException<ServiceFault>(fault, new FaultReason(fault.Issue));
            }
        }

        /// <summary>
        /// Resets one computer's managed password after confirming the caller has write permission
        /// on its directory object; the response returns the DN that was reset.
        /// </summary>
        public ResetAdminPasswordResponse ResetAdminPassword(ResetAdminPasswordRequest rq)
        {
            ResetAdminPasswordResponse response = new ResetAdminPasswordResponse();
            // The authenticated client's Windows identity is used for the permission check and in
            // every log entry.
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;
            DomainMap domainMap = DomainMap.Instance;
            // A null forest becomes empty before any use, so validation, lookup and logging all
            // receive a string.
            if (rq.ForestDnsName == null)
            {
                rq.ForestDnsName = string.Empty;
            }
            try
            {
                ValidateForest(rq.ForestDnsName);
                List<string> computerDNs = DirectoryUtils.GetComputerDN(rq.ForestDnsName, rq.ComputerName);
                ValidateComputer(rq.ComputerName, computerDNs, false);
                // Permission is checked in the domain that owns the first DN, passing the three
                // access-control switches from configuration.
                if (!domainMap.GetDomainForDN(computerDNs[0]).HasPermissionOnComputerObject(ADRightType.Write, computerDNs[0], caller, _config.AccessControl.HonorFullControlPermission, _config.AccessControl.HonorAllExtendedRightsPermission, _config.AccessControl.HonorLocalGroupsFromComputerDomain))
                {
                    ServiceFault denied = new ServiceFault() { IssueCode = IssueType.AccessDenied, Issue = "Access denied", Details = rq.ComputerName };
                    throw new FaultException<ServiceFault>(denied, new FaultReason(denied.Issue));
                }
                // WhenEffective is passed through to the reset and to the log event.
                DirectoryUtils.ResetPassword(computerDNs[0], rq.ForestDnsName, rq.WhenEffective);
                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_RESET_PWD(rq.ForestDnsName, rq.ComputerName, caller.Name, rq.WhenEffective);
                response.ComputerDN = computerDNs[0];
                return response;
            }
            catch (FaultException<ServiceFault> fault)
            {
                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_RESET_PWD(rq.ForestDnsName, rq.ComputerName, caller.Name, fault.Reason.GetMatchingTranslation().Text);
                throw fault;
            }
            catch (Exception ex)
            {
                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_RESET_PWD(rq.ForestDnsName, rq.ComputerName, caller.Name, ex.Message);
                throw new FaultException<ServiceFault>(new ServiceFault() { IssueCode = IssueType.CannotResetPassword, Issue = "Cannot reset password", Details = ex.Message }, new FaultReason(ex.Message));
            }
        }

        /// <summary>
        /// Returns a computer's current password, optionally with its history, after a read
        /// permission check. Encrypted values are decrypted through the key store. A decryption
        /// failure puts an ERROR text in the password field instead of failing the call.
        /// </summary>
        public GetAdminPasswordResponse GetAdminPassword(GetAdminPasswordRequest rq)
        {
            GetAdminPasswordResponse response = new GetAdminPasswordResponse();
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;
            DomainMap domainMap = DomainMap.Instance;
            if (rq.ForestDnsName == null)
            {
                rq.ForestDnsName = string.Empty;
            }
            try
            {
                ValidateForest(rq.ForestDnsName);
                List<string> computerDNs;
                // Deleted computers are found through a separate query and, as ValidateComputer
                // allows, may match more than once.
                if (!rq.ComputerIsDeleted)
                {
                    computerDNs = DirectoryUtils.GetComputerDN(rq.ForestDnsName, rq.ComputerName);
                }
                else
                {
                    computerDNs = DirectoryUtils.GetDeletedComputerDN(rq.ForestDnsName, rq.ComputerName);
                }
                ValidateComputer(rq.ComputerName, computerDNs, rq.ComputerIsDeleted);
                if (!domainMap.GetDomainForDN(computerDNs[0]).HasPermissionOnComputerObject(ADRightType.Read, computerDNs[0], caller, _config.AccessControl.HonorFullControlPermission, _config.AccessControl.HonorAllExtendedRightsPermission, _config.AccessControl.HonorLocalGroupsFromComputerDomain))
                {
                    ServiceFault denied = new ServiceFault() { IssueCode = IssueType.AccessDenied, Issue = "Access denied", Details = rq.ComputerName };
                    throw new FaultException<ServiceFault>(denied, new FaultReason(denied.Issue));
                }
                // History is fetched only when requested; the expiration and key id come from the
                // stored record whether or not decryption succeeds.
                RawComputerPasswordInfo info = DirectoryUtils.GetRawPasswordInfo(computerDNs[0], rq.ForestDnsName, rq.IncludePasswordHistory);
                response.ComputerDN = info.DistinguishedName;
                response.ComputerName = info.ComputerName;
                response.ExpirationTime = info.RawPassword.ValidUntil;
                response.KeyId = info.RawPassword.KeyId;
                try
                {
                    // Plain values are returned as stored; only values marked encrypted go to the
                    // key store along with their key id.
                    response.Password = info.RawPassword.IsPasswordEncrypted ? keyStore.Decrypt(info.RawPassword.KeyId, info.RawPassword.RawPassword) : info.RawPassword.RawPassword;
                }
                catch (KeyNotFoundException)
                {
                    response.Password = string.Format("ERROR: Decryption Key with this ID not found: {0}", info.RawPassword.KeyId);
                }
                catch (IndexOutOfRangeException)
                {
                    response.Password = string.Format("ERROR: Decryption Key with this ID not found: {0}", info.RawPassword.KeyId);
                }
                catch (CryptographicException)
                {
                    response.Password = string.Format("ERROR: Password was not encrypted with this key: {0}", info.RawPassword.KeyId);
                }
                if (rq.IncludePasswordHistory)
                {
                    // Each history entry is decrypted the same way as the current password, so one
                    // bad key affects only that entry.
                    foreach (RawPasswordHistoryInfo historyEntry in info.RawPasswordHistory)
                    {
                        PwdInfo pwd = new PwdInfo();
                        pwd.ValidSince = historyEntry.ValidSince;
                        pwd.KeyId = historyEntry.KeyId;
                        try
                        {
                            pwd.Password = historyEntry.IsPasswordEncrypted ? keyStore.Decrypt(historyEntry.KeyId, historyEntry.RawPassword) : historyEntry.RawPassword;
                        }
                        catch (IndexOutOfRangeException)
                        {
                            pwd.Password = string.Format("ERROR: Decryption Key with this ID not found: {0}", pwd.KeyId);
                        }
                        catch (KeyNotFoundException)
                        {
                            pwd.Password = string.Format("ERROR: Decryption Key with this ID not found: {0}", pwd.KeyId);
                        }
                        catch (CryptographicException)
                        {
                            pwd.Password = string.Format("ERROR: Password was not encrypted with this key: {0}", pwd.KeyId);
                        }
                        response.PasswordHistory.Add(pwd);
                    }
                    // Each entry ends when the entry before it in the list began, so index 0 is
                    // treated as the newest. With entries starting at t2, t1, t0, the loop sets
                    // entry [2] to end at t1 and entry [1] at t2; entry [0] then ends at the
                    // current password's expiration.
                    for (int i = response.PasswordHistory.Count - 1; i > 0; i--)
                    {
                        response.PasswordHistory[i].ValidUntil = response.PasswordHistory[i - 1].ValidSince;
                    }
                    if (response.PasswordHistory.Count > 0)
                    {
                        response.PasswordHistory[0].ValidUntil = response.ExpirationTime;
                    }
                }
                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_GET_PWD(rq.ForestDnsName, rq.ComputerName, rq.ComputerIsDeleted, caller.Name);
                // An expiration with an empty password is logged as a possible permission
                // misconfiguration; an expiration of MinValue skips this check.
                if (response.ExpirationTime != DateTime.MinValue && string.IsNullOrEmpty(response.Password))
                {
                    Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_POSS_PERM_MISCONFIG(rq.ForestDnsName, rq.ComputerName, caller.Name);
                }
                return response;
            }
            catch (FaultException<ServiceFault> fault)
            {
                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_GET_PWD(rq.ForestDnsName, rq.ComputerName, rq.ComputerIsDeleted, caller.Name, fault.Reason.GetMatchingTranslation().Text);
                throw fault;
            }
            catch (Exception ex)
            {
                ServiceFault fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotRetrievePassword;
                fault.Issue = "Cannot retrieve password";
                fault.Details = ex.Message;
                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_GET_PWD(rq.ForestDnsName, rq.ComputerName, rq.ComputerIsDeleted, caller.Name, ex.Message);
                throw new FaultException<ServiceFault>(fault, new FaultReason(ex.Message));
            }
        }

        /// <summary>
        /// Creates a new key pair in the key store for a key admin and returns its public half.
        /// Both rejections below, and any fault from IsKeyAdmin or GetSupportedKeySizes, are caught
        /// and reported as CannotGenerateKeyPair.
        /// </summary>
        public GenerateKeyPairResponse GenerateKeyPair(GenerateKeyPairRequest rq)
        {
            GenerateKeyPairResponse response = new GenerateKeyPairResponse();
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;
            try
            {
                if (!IsKeyAdmin().IsKeyAdmin)
                {
                    throw new UnauthorizedAccessException("Access denied");
                }
                // The requested size must exactly match one of the sizes the key store reports.
                if (!GetSupportedKeySizes().KeySize.Contains(rq.KeySize))
                {
                    throw new ArgumentException("Key size out of accepted range");
                }
                // The public key is read back by its new id, so the response carries the key data
                // as stored.
                uint keyId = keyStore.GenerateKeyPair(rq.KeySize);
                KeyData keyData = keyStore.GetPublicKey(keyId);
                response.Key = new KeyInfo() { ID = keyData.ID, Key = keyData.Key, Size = keyData.Size, Type = keyData.Type };
                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_GEN_KEYPAIR(caller.Name, keyId);
                return response;
            }
            catch (Exception ex)
            {
                ServiceFault fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotGenerateKeyPair;
                fault.Issue = "Cannot generate key pair";
                fault.Details = ex.Message;
                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_GEN_KEYPAIR(caller.Name, ex.Message);
                throw new FaultException<ServiceFault>(fault, new FaultReason(ex.Message));
            }
        }

        /// <summary>
        /// Reports whether the calling Windows user belongs to the configured key admin role; any
        /// failure during the check becomes a CannotValidateAdminPrivilege fault rather than a
        /// false answer.
        /// </summary>
        public IsKeyAdminResponse IsKeyAdmin()
        {
            IsKeyAdminResponse response = new IsKeyAdminResponse();
            response.IsKeyAdmin = false;
            try
            {
                WindowsPrincipal principal = new WindowsPrincipal(OperationContext.Current.ServiceSecurityContext.WindowsIdentity);
                response.IsKeyAdmin = principal.IsInRole(_config.KeyAdmin.Role);
            }
            catch (Exception ex)
            {
                throw new FaultException<ServiceFault>(new ServiceFault() { IssueCode = IssueType.CannotValidateAdminPrivilege, Issue = "Cannot validate admin privilege", Details = ex.Message }, new FaultReason(ex.Message));
            }
            return response;
        }

        /// <summary>
        /// Lists every public key held by the key store; any failure while enumerating becomes a
        /// PublicKeyNotFound fault.
        /// </summary>
        public GetPublicKeysResponse GetPublicKeys(GetPublicKeysRequest rq)
        {
            GetPublicKeysResponse response = new GetPublicKeysResponse();
            try
            {
                response.Keys = new List<KeyInfo>();
                foreach (KeyData keyData in keyStore.GetPublicKeys())
                {
                    KeyInfo key = new KeyInfo() { ID = keyData.ID, Key = keyData.Key, Size = keyData.Size, Type = keyData.Type };
                    response.Keys.Add(key);
                }
            }
            catch (Exception ex)
            {
                throw new FaultException<ServiceFault>(new ServiceFault() { IssueCode = IssueType.PublicKeyNotFound, Issue = "Cannot get public key", Details = ex.Message }, new FaultReason(ex.Message));
            }
            return response;
        }

        /// <summary>
        /// Looks up one public key by KeyId and copies its fields into the response's Key; a
        /// missing id or any other failure becomes a PublicKeyNotFound fault.
        /// </summary>
        public GetPublicKeyResponse GetPublicKey(GetPublicKeyRequest rq)
        {
            GetPublicKeyResponse response = new GetPublicKeyResponse();
            try
            {
                KeyData keyData = keyStore.GetPublicKey(rq.KeyId);
                response.Key.ID = keyData.ID;
                response.Key.Key = keyData.Key;
                response.Key.Size = keyData.Size;
                response.Key.Type = keyData.Type;
            }
            catch (Exception ex)
            {
                throw new FaultException<ServiceFault>(new ServiceFault() { IssueCode = IssueType.PublicKeyNotFound, Issue = "Cannot get public key", Details = ex.Message }, new FaultReason(ex.Message));
            }
            return response;
        }

        public GetSupportedKeySizesResponse GetSupportedKeySizes()
        {
            GetSupportedKeySizesResponse response = new GetSupportedKeySizesResponse();
            try
            {
                // Copies the key store's supported sizes into an array; GenerateKeyPair checks
                // requested sizes against this list.
                response.KeySize = keyStore.SupportedKeySizes.ToArray();
            }
            catch (Exception ex)
            {
                throw new FaultException<ServiceFault>(new ServiceFault() { IssueCode = IssueType.SupportedKeySizesNotFound, Issue = "Cannot get supported key sizes", Details = ex.Message }, new FaultReason(ex.Message));
            }
            return response;
        }

        /// <summary>
        /// Returns the configured role name whose membership IsKeyAdmin checks.
        /// </summary>
        public GetKeyAdminsRoleNameResponse GetKeyAdminsRoleName()
        {
            GetKeyAdminsRoleNameResponse response = new GetKeyAdminsRoleNameResponse();
            try
            {
                response.KeyAdminRoleName = _config.KeyAdmin.Role;
            }
            catch (Exception ex)
            {
                throw new FaultException<ServiceFault>(new ServiceFault() { IssueCode = IssueType.KeyAdminRoleNotFound, Issue = "Cannot get key admins role name", Details = ex.Message }, new FaultReason(ex.Message));
            }
            return response;
        }

        /// <summary>
        /// Reports which permission entries give a named user read access to a computer object. Any
        /// failure, including an unknown UPN or an unsupported forest, becomes a
        /// CannotEvaluateUserPermissions fault.
        /// </summary>
        public GetUserPermissionsResponse GetUserPermissions(GetUserPermissionsRequest rq)
        {
            GetUserPermissionsResponse response = new GetUserPermissionsResponse();
            DomainMap domainMap = DomainMap.Instance;
            if (rq.ForestDnsName == null)
            {
                rq.ForestDnsName = string.Empty;
            }
            try
            {
                ValidateForest(rq.ForestDnsName);
                using WindowsIdentity user = new WindowsIdentity(rq.UserUpn);
                List<string> computerDNs = DirectoryUtils.GetComputerDN(rq.ForestDnsName, rq.ComputerName);
                ValidateComputer(rq.ComputerName, computerDNs, false);
                // Uses the same Read right and configuration switches as GetAdminPassword, so the
                // result follows that operation's check.
                UserPermissionStats stats = domainMap.GetDomainForDN(computerDNs[0]).GetUserPermissionOnComputerObject(ADRightType.Read, computerDNs[0], user, _config.AccessControl.HonorFullControlPermission, _config.AccessControl.HonorAllExtendedRightsPermission, _config.AccessControl.HonorLocalGroupsFromComputerDomain);
                response.User = user.Name;
                foreach (PermissionEntry permission in stats.Permissions)
                {
                    PermissionStatsEntry entry = new PermissionStatsEntry();
                    entry.AccessType = permission.AccessType.ToString();
                    entry.PermissionType = permission.PermissionType.ToString();
                    // The raw identity string is kept as a fallback; if translation to an account
                    // name throws, the entry still carries it.
                    entry.Identity = permission.Identity.ToString();
                    try
                    {
                        entry.Identity = permission.Identity.Translate(typeof(NTAccount)).ToString();
                    }
                    catch (Exception)
                    {
                    }
                    response.Permissions.Add(entry);
                }
                return response;
            }
            catch (Exception ex)
            {
                throw new FaultException<ServiceFault>(new ServiceFault() { IssueCode = IssueType.CannotEvaluateUserPermissions, Issue = "Cannot evaluate user's permissions", Details = ex.Message }, new FaultReason(ex.Message));
            }
        }

        /// <summary>
        /// Summarizes licensing from the domain map and lists managed machine counts for every
        /// domain of every forest it holds; no exceptions are caught here.
        /// </summary>
        public GetEnvironmentStatusResponse GetEnvironmentStatus(GetEnvironmentStatusRequest rq)
        {
            GetEnvironmentStatusResponse response = new GetEnvironmentStatusResponse();
            response.domains = new List<DomainStatus>();
            response.LicensedMachines = DomainMap.Instance.LicenseCount;
            response.LicenseExpires = DomainMap.Instance.LicenseExpires;
            response.LicenseUsage = DomainMap.Instance.LicenseUsage;
            foreach (ForestInfo forest in DomainMap.Instance)
            {
                foreach (DomainInfo domain in forest.forestDomains)
                {
                    DomainStatus status = new DomainStatus();
                    status.DomainName = domain.DnsName;
                    status.ManagedMachines = domain.ManagedMachines;
                    status.ManagedMachinesTotal = domain.ManagedMachinesTotal;
                    response.domains.Add(status);
                }
            }
            return response;
        }
    }
}
