/*
 * Implements the IAdmPwdPds service operations that read and reset managed passwords for computers
 * and domain accounts, manage the key pairs that encrypt them, and report configuration and
 * license status. Password operations follow one pipeline: normalize the forest name, check that
 * the forest is supported, resolve the name to distinguished names through DirectoryUtils, require
 * exactly one licensed match, check the caller's Windows identity against the directory
 * permission, then act and write an event log entry. Encrypted passwords are decrypted through the
 * shared key store, and decryption failures become error text in the password field instead of
 * faults. Failures reach clients as FaultException<ServiceFault> carrying an IssueType code, and
 * the identity-neutral GetPassword and ResetPassword dispatch to the computer or account variants.
 * Key and forest administration is gated on membership in the configured PDS admin role.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Security.Principal;
using AdmPwd.PDS.Config;
using AdmPwd.PDS.KeyStore;
using AdmPwd.Types;
using System.Security.Cryptography;
using AdmPwd.PDS.Logging;
using AdmPwd.Utils;

namespace AdmPwd.PDS
{
#pragma warning disable CA1812

    /// <summary>
    /// A single instance serves every call, and calls may run concurrently, so the fields below are
    /// shared across threads; each operation keeps its per-call data in locals and in the request
    /// object.
    /// </summary>
    [ServiceBehavior(Namespace = "http://schemas.lanvetec.com/services/AdmPwdPDS",
        InstanceContextMode = InstanceContextMode.Single,
        ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class AdmPwdPds: IAdmPwdPds
    {
        /// <summary>
        /// Key store taken from the provider's singleton when the service object is built; it
        /// performs every Encrypt, Decrypt, key generation and public key lookup in this class.
        /// </summary>
        protected KeyStore.IKeyStore keyStore = KeyStore.KeyStoreProvider.Instance;
        /// <summary>
        /// Configuration singleton supplying the access control options, the admin role name and
        /// the supported forest list; UpsertSupportedForest also changes and saves it.
        /// </summary>
        protected Config.PDSConfigurationManager pdsConfigurationManager = Config.PDSConfigurationManager.Instance;

        public AdmPwdPds()
        {
        }

        /// <summary>
        /// Turns a directory lookup result into a fault unless it names one computer that the
        /// DomainMap allows to be served. Checks run in order: no entries gives ComputerNotFound,
        /// more than one gives ComputerAmbiguous unless isDeleted is set, and the first entry must
        /// pass the licensing check or ComputerNotLicensed is thrown. Returning normally is the
        /// precondition that lets callers index results[0].
        /// </summary>
        protected void ValidateComputer(string computerName , List<string> results, bool isDeleted = false)
        {
            if (results.Count == 0)
            {
                var fault = new ServiceFault { IssueCode = IssueType.ComputerNotFound, Issue = "Computer not found", Details = computerName };
                throw new FaultException<ServiceFault>(fault, new FaultReason(fault.Issue));
            }
            if (results.Count > 1 && !isDeleted)
            {
                var fault = new ServiceFault 
                {
                    IssueCode = IssueType.ComputerAmbiguous,
                    Issue = "Computer name ambiguous",
                    Details = computerName,
                    AdditionalInfo = new List<string>()
                };
                // The counter is incremented after each Add and tested against 100, so the loop
                // stops after the 101st entry; for example 250 matches put 101 DNs into
                // AdditionalInfo.
                int cnt = 0;
                foreach (var s in results)
                {
                    fault.AdditionalInfo.Add(s);
                    if (++cnt > 100)
                        break;
                }
                throw new FaultException<ServiceFault>(fault, new FaultReason(fault.Issue));
            }

            // Licensing is judged on the first match alone; with isDeleted set and several
            // matches, that first entry is also the one callers go on to use.
            if ( !DomainMap.Instance.ShallFulfillMachineRequest(results[0]))
            {
                var fault = new ServiceFault { IssueCode = IssueType.ComputerNotLicensed, Issue = "Computer not licensed", Details = computerName };
                throw new FaultException<ServiceFault>(fault, new FaultReason(fault.Issue));
            }
        }

        /// <summary>
        /// Same checks as ValidateComputer, applied to account lookups: AccountNotFound on none,
        /// AccountAmbiguous on several unless isDeleted is set, then the managed-account licensing
        /// check on results[0].
        /// </summary>
        protected void ValidateAccount(string accountName, List<string> results, bool isDeleted = false)
        {
            if (results.Count == 0)
            {
                var fault = new ServiceFault { IssueCode = IssueType.AccountNotFound, Issue = "Account not found", Details = accountName };
                throw new FaultException<ServiceFault>(fault, new FaultReason(fault.Issue));
            }
            if (results.Count > 1 && !isDeleted)
            {
                var fault = new ServiceFault
                {
                    IssueCode = IssueType.AccountAmbiguous,
                    Issue = "Account name ambiguous",
                    Details = accountName,
                    AdditionalInfo = new List<string>()
                };
                // Caps the listed names the same way, so at most 101 account DNs reach the client.
                int cnt = 0;
                foreach (var s in results)
                {
                    fault.AdditionalInfo.Add(s);
                    if (++cnt > 100)
                        break;
                }
                throw new FaultException<ServiceFault>(fault, new FaultReason(fault.Issue));
            }

            if (!DomainMap.Instance.ShallFulfillManagedAccountRequest(results[0]))
            {
                var fault = new ServiceFault { IssueCode = IssueType.AccountNotLicensed, Issue = "Account not licensed", Details = accountName };
                throw new FaultException<ServiceFault>(fault, new FaultReason(fault.Issue));
            }
        }

        /// <summary>
        /// Rejects a forest name the DomainMap does not support with a ForestNotSupported fault;
        /// every password and permission operation calls this first, after replacing a null forest
        /// name with an empty string, so the map never receives null.
        /// </summary>
        protected void ValidateForest( string forestDnsName)
        {
            if (!DomainMap.Instance.IsForestSupported(forestDnsName))
            {
                var fault = new ServiceFault { IssueCode = IssueType.ForestNotSupported, Issue = "Forest not supported", Details = forestDnsName };
                throw new FaultException<ServiceFault>(fault, new FaultReason(fault.Issue));
            }
        }

        /// <summary>
        /// Resets the local admin password of one computer for the calling user. The caller must
        /// hold ResetPasswordPermission on the resolved computer object, evaluated by the domain
        /// that owns the DN with the configured access control options. The new password takes
        /// effect at rq.WhenEffective, and the response carries only the computer's DN.
        /// </summary>
        public ResetAdminPasswordResponse ResetAdminPassword(ResetAdminPasswordRequest rq)
        {
            ResetAdminPasswordResponse rs = new ResetAdminPasswordResponse();
            // Windows identity of the WCF caller; it is both the subject of the permission check
            // and the user name written to every event for this call.
            var identity = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;

            var map = DomainMap.Instance;
            // Normalizes a missing forest name before validation and logging, so later calls and
            // event writes receive an empty string instead of null; the request object itself is
            // modified.
            if ( rq.ForestDnsName == null)
                rq.ForestDnsName = string.Empty;
            try
            {
                ValidateForest(rq.ForestDnsName);
                var results = AdmPwd.Utils.DirectoryUtils.GetComputerDN(rq.ForestDnsName, rq.ComputerName);
                ValidateComputer(rq.ComputerName, results);
                // Permission is checked on the exact DN that ValidateComputer approved, so an
                // unlicensed or ambiguous computer is rejected before any permission lookup runs.
                if (!map.GetDomainForDN(results[0]).HasPermissionOnADObject(ADRightType.ResetPasswordPermission, results[0], identity, pdsConfigurationManager.ConfigPDS.AccessControl))
                {
                    var fault = new ServiceFault { IssueCode = IssueType.AccessDenied, Issue = "Access denied", Details = rq.ComputerName };
                    throw new FaultException<ServiceFault>(fault, new FaultReason(fault.Issue));
                }
                AdmPwd.Utils.DirectoryUtils.ResetPassword(results[0], rq.ForestDnsName, rq.WhenEffective);
                // The success event is written only after the directory update returns; a failure
                // there skips it and reaches the generic catch instead.
                EVENTLOG_PUBLISHER.EventWrite_EVENT_RESET_PWD(rq.ForestDnsName, rq.ComputerName, identity.Name, rq.WhenEffective);
                rs.ComputerDN = results[0];
                return rs;
            }
            catch (FaultException<ServiceFault> fe)
            {
                // Faults raised above already carry a client-facing issue code, so they are logged
                // with their reason text and rethrown instead of being rewrapped.
                EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_RESET_PWD(rq.ForestDnsName, rq.ComputerName, identity.Name, fe.Reason.GetMatchingTranslation().Text);
                throw fe;
            }
            catch (Exception e)
            {
                // Any other exception, such as a directory error, is logged and wrapped as
                // CannotResetPassword, with the exception message as both details and reason.
                EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_RESET_PWD(rq.ForestDnsName, rq.ComputerName, identity.Name, e.Message);
                throw new FaultException<ServiceFault>(new ServiceFault
                {
                    IssueCode = IssueType.CannotResetPassword,
                    Issue = "Cannot reset password",
                    Details = e.Message
                }, new FaultReason(e.Message));
            }
        }

        /// <summary>
        /// Returns the current local admin password of a computer, optionally with its history, to
        /// a caller holding ReadPasswordPermission on the computer object. With ComputerIsDeleted
        /// set, the lookup searches deleted computers and several matches are allowed. Passwords
        /// flagged as encrypted are decrypted with the key named by their KeyId; unencrypted ones
        /// are returned as read.
        /// </summary>
        public GetAdminPasswordResponse GetAdminPassword(GetAdminPasswordRequest rq)
        {
            GetAdminPasswordResponse rs = new GetAdminPasswordResponse();
            var identity = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;

            var map = DomainMap.Instance;
            if (rq.ForestDnsName == null)
                rq.ForestDnsName = string.Empty;
            try
            {
                ValidateForest(rq.ForestDnsName);
                List<string> results;
                // Deleted objects use a separate lookup; ValidateComputer receives the same flag,
                // so a deleted name matching several objects still resolves to the first.
                if (!rq.ComputerIsDeleted)
                    results = AdmPwd.Utils.DirectoryUtils.GetComputerDN(rq.ForestDnsName, rq.ComputerName);
                else
                    results = AdmPwd.Utils.DirectoryUtils.GetDeletedComputerDN(rq.ForestDnsName, rq.ComputerName);

                ValidateComputer(rq.ComputerName, results, rq.ComputerIsDeleted);
                if ( ! map.GetDomainForDN(results[0]).HasPermissionOnADObject(ADRightType.ReadPasswordPermission, results[0], identity, pdsConfigurationManager.ConfigPDS.AccessControl))
                {
                    var fault = new ServiceFault { IssueCode = IssueType.AccessDenied, Issue = "Access denied", Details = rq.ComputerName };
                    throw new FaultException<ServiceFault>(fault, new FaultReason(fault.Issue));
                }
                // Reads the stored password record from the approved DN, including the history
                // only when it is requested; the response DN and name come from this record and
                // not from the request.
                var pwdInfo = AdmPwd.Utils.DirectoryUtils.GetRawPasswordComputerInfo(results[0], rq.ForestDnsName, rq.IncludePasswordHistory);
                rs.ComputerDN = pwdInfo.DistinguishedName;
                rs.ComputerName = pwdInfo.ComputerName;
                rs.ExpirationTime = pwdInfo.RawPassword.ValidUntil;
                rs.KeyId = pwdInfo.RawPassword.KeyId;
                try
                {
                    // Decryption failures do not fail the call: Password is set to an error
                    // message naming the KeyId, so the client still receives the DN, expiry and
                    // history. A missing key surfaces as KeyNotFoundException or
                    // IndexOutOfRangeException, and a key that cannot decrypt the data surfaces as
                    // CryptographicException; any other exception goes to the outer catch and
                    // becomes a CannotRetrievePassword fault.
                    rs.Password = pwdInfo.RawPassword.IsPasswordEncrypted? keyStore.Decrypt(pwdInfo.RawPassword.KeyId, pwdInfo.RawPassword.RawPassword) : pwdInfo.RawPassword.RawPassword;
                }
                catch(System.Collections.Generic.KeyNotFoundException)
                {
                    rs.Password = string.Format("ERROR: Decryption Key with this ID not found: {0}", pwdInfo.RawPassword.KeyId); 
                }
                catch (System.IndexOutOfRangeException)
                {
                    rs.Password = string.Format("ERROR: Decryption Key with this ID not found: {0}", pwdInfo.RawPassword.KeyId);
                }
                catch (CryptographicException)
                {
                    rs.Password = string.Format("ERROR: Password was not encrypted with this key: {0}", pwdInfo.RawPassword.KeyId);
                }
                if (rq.IncludePasswordHistory)
                {
                    foreach (var pv in pwdInfo.RawPasswordHistory)
                    {
                        // Each history entry is decrypted on its own with the same error-message
                        // fallbacks, so one unreadable old password does not hide the others.
                        var pi = new PwdInfo() { ValidSince = pv.ValidSince, KeyId = pv.KeyId };
                        try
                        {
                            pi.Password = pv.IsPasswordEncrypted ? keyStore.Decrypt(pv.KeyId, pv.RawPassword) : pv.RawPassword;
                        }
                        catch (System.IndexOutOfRangeException)
                        {
                            pi.Password = string.Format("ERROR: Decryption Key with this ID not found: {0}", pi.KeyId);
                        }
                        catch (System.Collections.Generic.KeyNotFoundException)
                        {
                            pi.Password = string.Format("ERROR: Decryption Key with this ID not found: {0}", pi.KeyId);
                        }
                        catch (CryptographicException)
                        {
                            pi.Password = string.Format("ERROR: Password was not encrypted with this key: {0}", pi.KeyId);
                        }
                        rs.PasswordHistory.Add(pi);
                    }
                    // Derives each history entry's end time from the start of the entry before it,
                    // treating the list as newest first. Example: entries valid since 10, 5 and 1
                    // get ValidUntil 10 for the second and 5 for the third, while index 0 is left
                    // to the step below. The loop condition i > 0 keeps it from reading index -1.
                    for (int i = rs.PasswordHistory.Count - 1; i > 0; i--)
                        rs.PasswordHistory[i].ValidUntil = rs.PasswordHistory[i - 1].ValidSince;
                    // The first, newest entry ends when the current password expires; the count
                    // guard skips this for an empty history.
                    if (rs.PasswordHistory.Count > 0)
                        rs.PasswordHistory[0].ValidUntil = rs.ExpirationTime;
                }
                // The audit event is written whether decryption produced a password or an error
                // message.
                EVENTLOG_PUBLISHER.EventWrite_EVENT_GET_PWD(rq.ForestDnsName, rq.ComputerName, rq.ComputerIsDeleted, identity.Name);
                
                // A set expiration time paired with an empty password is logged as a possible
                // permission misconfiguration; the response is still returned unchanged.
                if ( rs.ExpirationTime != DateTime.MinValue &&  string.IsNullOrEmpty(rs.Password))
                    EVENTLOG_PUBLISHER.EventWrite_EVENT_POSS_PERM_MISCONFIG(rq.ForestDnsName, rq.ComputerName, identity.Name);

                return rs;
            }
            catch (FaultException<ServiceFault> fe)
            {
                // Logs the fault's reason text together with the deleted flag, then rethrows the
                // original fault.
                EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_GET_PWD(rq.ForestDnsName, rq.ComputerName, rq.ComputerIsDeleted, identity.Name, fe.Reason.GetMatchingTranslation().Text);
                throw fe;
            }
            catch (Exception e)
            {
                // Unexpected errors become CannotRetrievePassword faults, and the event is logged
                // before the throw so the failure is recorded.
                var fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotRetrievePassword;
                fault.Issue = "Cannot retrieve password";
                fault.Details = e.Message;
                EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_GET_PWD(rq.ForestDnsName, rq.ComputerName, rq.ComputerIsDeleted, identity.Name, e.Message);
                throw new FaultException<ServiceFault>(fault, new FaultReason(e.Message));
            }
        }

        /// <summary>
        /// Creates a new key pair in the key store for a PDS admin and returns its public half. The
        /// admin check and the key size check throw ordinary exceptions inside the try, so the
        /// client receives them, like any key store failure, as a CannotGenerateKeyPair fault with
        /// the message as details.
        /// </summary>
        public GenerateKeyPairResponse GenerateKeyPair(GenerateKeyPairRequest rq)
        {
            GenerateKeyPairResponse rs = new GenerateKeyPairResponse();
            var identity = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;

            try
            {
                var adminRs = IsPDSAdmin();
                if (!adminRs.IsPDSAdmin)
                    throw new UnauthorizedAccessException("Access denied");

                // Only an exact match against the sizes from GetSupportedKeySizes is accepted, so
                // a size between two supported values is rejected before the key store is asked to
                // generate anything.
                if (!GetSupportedKeySizes().KeySize.Contains( rq.KeySize))
                    throw new ArgumentException("Key size out of accepted range");

                // The key store assigns the new key's ID; the key is then read back through
                // GetPublicKey, so the response carries the stored public key, size and type.
                var id = keyStore.GenerateKeyPair( rq.KeySize);
                var k = keyStore.GetPublicKey(id);
                rs.Key = new KeyInfo()
                {
                    ID = k.ID,
                    Key = k.Key,
                    Size = k.Size,
                    Type = k.Type
                };
                // Records the admin's name and the new key ID.
                EVENTLOG_PUBLISHER.EventWrite_EVENT_GEN_KEYPAIR(identity.Name, id);
                return rs;
            }
            catch (Exception e)
            {
                var fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotGenerateKeyPair;
                fault.Issue = "Cannot generate key pair";
                fault.Details = e.Message;
                EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_GEN_KEYPAIR(identity.Name, e.Message);
                throw new FaultException<ServiceFault>(fault, new FaultReason(e.Message));
            }
        }

        /// <summary>
        /// Reports whether the caller belongs to the Windows role named by the configuration's
        /// PDSAdmin.Role, using WindowsPrincipal.IsInRole on the WCF caller's identity. The flag
        /// starts false, and any exception while reading the identity or the configuration becomes
        /// a CannotValidateAdminPrivilege fault, so callers that gate on it see either a fault or a
        /// definite answer.
        /// </summary>
        public IsPDSAdminResponse IsPDSAdmin()
        {
            var rs = new IsPDSAdminResponse() { IsPDSAdmin = false };
            try
            { 
                var principal = new WindowsPrincipal(OperationContext.Current.ServiceSecurityContext.WindowsIdentity);
                rs.IsPDSAdmin = principal.IsInRole(pdsConfigurationManager.ConfigPDS.PDSAdmin.Role);
            }
            catch (Exception e)
            {
                throw new FaultException<ServiceFault>(new ServiceFault
                {
                    IssueCode = IssueType.CannotValidateAdminPrivilege,
                    Issue = "Cannot validate admin privilege",
                    Details = e.Message
                }, new FaultReason(e.Message));
            }
            return rs;
        }

        /// <summary>
        /// Lists every public key in the key store, copied into KeyInfo contract objects; no admin
        /// check is made, and any key store failure becomes a PublicKeyNotFound fault.
        /// </summary>
        public GetPublicKeysResponse GetPublicKeys(GetPublicKeysRequest rq)
        {
            GetPublicKeysResponse rs = new GetPublicKeysResponse();
            try
            {
                // The list is built inside the try, so when the store fails the fault replaces the
                // response and nothing partial is returned.
                rs.Keys = new List<KeyInfo>();
                foreach (var key in keyStore.GetPublicKeys())
                {
                    var k = new KeyInfo()
                    {
                        ID = key.ID,
                        Key = key.Key,
                        Size = key.Size,
                        Type = key.Type
                    };
                    rs.Keys.Add(k);
                }
            }
            catch (Exception e)
            {
                throw new FaultException<ServiceFault>(new ServiceFault
                {
                    IssueCode = IssueType.PublicKeyNotFound,
                    Issue = "Cannot get public key",
                    Details = e.Message
                }, new FaultReason(e.Message));
            }
            return rs;
        }

        /// <summary>
        /// Looks up one public key by rq.KeyId and copies its fields into the response's Key
        /// object; a lookup failure is reported as PublicKeyNotFound.
        /// </summary>
        public GetPublicKeyResponse GetPublicKey(GetPublicKeyRequest rq)
        {
            GetPublicKeyResponse rs = new GetPublicKeyResponse();
            try
            {
                var key = keyStore.GetPublicKey( rq.KeyId);
                rs.Key.ID = key.ID;
                rs.Key.Key = key.Key;
                rs.Key.Size = key.Size;
                rs.Key.Type = key.Type;
            }
            catch (Exception e)
            {
                throw new FaultException<ServiceFault>(new ServiceFault
                {
                    IssueCode = IssueType.PublicKeyNotFound,
                    Issue = "Cannot get public key",
                    Details = e.Message
                }, new FaultReason(e.Message));
            }
            return rs;
        }

        /// <summary>
        /// Returns the key store's supported sizes as an array; GenerateKeyPair validates requested
        /// sizes against this same list.
        /// </summary>
        public GetSupportedKeySizesResponse GetSupportedKeySizes()
        {
            GetSupportedKeySizesResponse rs = new GetSupportedKeySizesResponse();
            try
            {
                rs.KeySize = keyStore.SupportedKeySizes.ToArray();
            } catch(Exception e)
            {
                throw new FaultException<ServiceFault>(new ServiceFault
                {
                    IssueCode = IssueType.SupportedKeySizesNotFound,
                    Issue = "Cannot get supported key sizes",
                    Details = e.Message
                }, new FaultReason(e.Message));
            }
            return rs;
        }

        /// <summary>
        /// Returns the name of the configured PDS admin role, the same name IsPDSAdmin tests
        /// membership against.
        /// </summary>
        public GetKeyAdminsRoleNameResponse GetKeyAdminsRoleName()
        {
            GetKeyAdminsRoleNameResponse rs = new GetKeyAdminsRoleNameResponse();
            try
            {
                rs.KeyAdminRoleName = pdsConfigurationManager.ConfigPDS.PDSAdmin.Role;
            }
            catch (Exception e)
            {
                throw new FaultException<ServiceFault>(new ServiceFault
                {
                    IssueCode = IssueType.KeyAdminRoleNotFound,
                    Issue = "Cannot get PDS admins role name",
                    Details = e.Message
                }, new FaultReason(e.Message));
            }
            return rs;
        }

        /// <summary>
        /// Evaluates the read-password permission that another user, named by rq.UserUpn, holds on
        /// a computer object, and lists the entries contributing to it. The WindowsIdentity is
        /// built from the UPN rather than taken from the caller, and the domain owning the computer
        /// DN evaluates it with the three Honor flags from the access control configuration. Every
        /// failure, including a fault from the forest or computer validation, is rewrapped as
        /// CannotEvaluateUserPermissions.
        /// </summary>
        public GetUserPermissionsResponse GetUserPermissions( GetUserPermissionsRequest rq)
        {
            GetUserPermissionsResponse rs = new GetUserPermissionsResponse();
            var map = DomainMap.Instance;
            if ( rq.ForestDnsName == null)
                rq.ForestDnsName = string.Empty;
            try
            {
                ValidateForest(rq.ForestDnsName);

                // The using declaration disposes the identity when the method exits, after the
                // permission entries have been built.
                using var identity = new WindowsIdentity(rq.UserUpn);
                var resultsCmp = AdmPwd.Utils.DirectoryUtils.GetComputerDN(rq.ForestDnsName, rq.ComputerName);
                ValidateComputer(rq.ComputerName, resultsCmp);
                var userPermStats = map.GetDomainForDN(resultsCmp[0]).GetUserPermissionOnComputerObject(
                    ADRightType.ReadPasswordPermission,
                    resultsCmp[0],
                    identity,
                    pdsConfigurationManager.ConfigPDS.AccessControl.HonorFullControlPermission,
                    pdsConfigurationManager.ConfigPDS.AccessControl.HonorAllExtendedRightsPermission,
                    pdsConfigurationManager.ConfigPDS.AccessControl.HonorLocalGroupsFromRemoteComputerDomain);
                rs.User = identity.Name;
                foreach (var en in userPermStats.Permissions)
                {
                    PermissionStatsEntry item = new PermissionStatsEntry()
                    {
                        AccessType = en.AccessType.ToString(),
                        PermissionType = en.PermissionType.ToString(),
                        Identity = en.Identity.ToString()
                    };
                    try
                    {
                        // Tries to replace the SID string with a readable account name; when
                        // translation fails, the entry keeps the SID string set above and the
                        // whole call does not fail.
                        item.Identity = en.Identity.Translate(typeof(NTAccount)).ToString();
                    }
                    catch (Exception)
                    { }
                    rs.Permissions.Add(item);
                }
                return rs;
            }
            catch (Exception e)
            {
                throw new FaultException<ServiceFault>(new ServiceFault
                {
                    IssueCode = IssueType.CannotEvaluateUserPermissions,
                    Issue = "Cannot evaluate user's permissions",
                    Details = e.Message
                }, new FaultReason(e.Message));
            }
        }

        /// <summary>
        /// Builds a license and usage snapshot: licensed seats, expiry and managed-account
        /// allowance from LicenseData, overall usage counts from DomainMap, and one DomainStatus
        /// for each domain of each forest in the map. There is no try block, so any exception
        /// reaches the client without a ServiceFault wrapper.
        /// </summary>
        public GetEnvironmentStatusResponse GetEnvironmentStatus(GetEnvironmentStatusRequest rq)
        {
            var ld = LicenseData.Instance;
            var map = DomainMap.Instance;
            GetEnvironmentStatusResponse rs = new GetEnvironmentStatusResponse()
            {
                domains = new List<DomainStatus>(),
                LicensedMachines = ld.Base.LicensedSeats,
                LicenseExpires = ld.ExpirationTime,
                MachineLicenseUsage = map.ManagedMachines,
                LicensedManagedAccounts = ld.ManagedAccounts.LicensedAccounts,
                ManagedAccountsLicenseUsage = map.ManagedAccounts
            };

            // Flattens forests into one list of domains; an entry does not keep the forest its
            // domain came from.
            foreach( var forest in DomainMap.Instance)
            {
                foreach( var domain in forest.forestDomains)
                {
                    var domainStatus = new DomainStatus()
                    {
                        DomainName = domain.DnsName,
                        ManagedMachines = domain.ManagedMachines,
                        ManagedMachinesTotal = domain.ManagedMachinesTotal,
                        ManagedAccounts = domain.ManagedUserAccounts
                    };
                    rs.domains.Add(domainStatus);
                }
            }
            return rs;
        }

        /// <summary>
        /// Account counterpart of GetAdminPassword: resolves the account name with GetAccountDN,
        /// requires one licensed match via ValidateAccount and ReadPasswordPermission for the
        /// caller, then reads and decrypts the stored password and optional history with the same
        /// error-message fallbacks and ValidUntil chaining. There is no deleted-object branch here.
        /// </summary>
        public GetManagedAccountPasswordResponse GetManagedAccountPassword(GetManagedAccountPasswordRequest rq)
        {
            GetManagedAccountPasswordResponse rs = new GetManagedAccountPasswordResponse();
            var identity = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;

            var map = DomainMap.Instance;
            if (rq.ForestDnsName == null)
                rq.ForestDnsName = string.Empty;
            try
            {
                ValidateForest(rq.ForestDnsName);

                List<string> results = AdmPwd.Utils.DirectoryUtils.GetAccountDN(rq.ForestDnsName, rq.AccountName);
                ValidateAccount(rq.AccountName, results);
                if (!map.GetDomainForDN(results[0]).HasPermissionOnADObject(ADRightType.ReadPasswordPermission, results[0], identity, pdsConfigurationManager.ConfigPDS.AccessControl))
                {
                    var fault = new ServiceFault { IssueCode = IssueType.AccessDenied, Issue = "Access denied", Details = rq.AccountName };
                    throw new FaultException<ServiceFault>(fault, new FaultReason(fault.Issue));
                }
                // Reads the account's stored password record from the approved DN; the history is
                // fetched only when requested.
                var pwdInfo = AdmPwd.Utils.DirectoryUtils.GetRawPasswordAccountInfo(results[0], rq.ForestDnsName, rq.IncludePasswordHistory);
                rs.DN = pwdInfo.DistinguishedName;
                rs.AccountName = pwdInfo.AccountName;
                rs.ExpirationTime = pwdInfo.RawPassword.ValidUntil;
                rs.KeyID = pwdInfo.RawPassword.KeyId;
                try
                {
                    // As for computers, a missing or wrong key leaves an error message in Password
                    // instead of failing the call.
                    rs.Password = pwdInfo.RawPassword.IsPasswordEncrypted ? keyStore.Decrypt(pwdInfo.RawPassword.KeyId, pwdInfo.RawPassword.RawPassword) : pwdInfo.RawPassword.RawPassword;
                }
                catch (System.Collections.Generic.KeyNotFoundException)
                {
                    rs.Password = string.Format("ERROR: Decryption Key with this ID not found: {0}", pwdInfo.RawPassword.KeyId);
                }
                catch (System.IndexOutOfRangeException)
                {
                    rs.Password = string.Format("ERROR: Decryption Key with this ID not found: {0}", pwdInfo.RawPassword.KeyId);
                }
                catch (CryptographicException)
                {
                    rs.Password = string.Format("ERROR: Password was not encrypted with this key: {0}", pwdInfo.RawPassword.KeyId);
                }
                if (rq.IncludePasswordHistory)
                {
                    foreach (var pv in pwdInfo.RawPasswordHistory)
                    {
                        var pi = new PwdInfo() { ValidSince = pv.ValidSince, KeyId = pv.KeyId };
                        try
                        {
                            pi.Password = pv.IsPasswordEncrypted ? keyStore.Decrypt(pv.KeyId, pv.RawPassword) : pv.RawPassword;
                        }
                        catch (System.IndexOutOfRangeException)
                        {
                            pi.Password = string.Format("ERROR: Decryption Key with this ID not found: {0}", pi.KeyId);
                        }
                        catch (System.Collections.Generic.KeyNotFoundException)
                        {
                            pi.Password = string.Format("ERROR: Decryption Key with this ID not found: {0}", pi.KeyId);
                        }
                        catch (CryptographicException)
                        {
                            pi.Password = string.Format("ERROR: Password was not encrypted with this key: {0}", pi.KeyId);
                        }
                        rs.PasswordHistory.Add(pi);
                    }
                    // Chains ValidUntil exactly as for computers: entry i ends where entry i-1
                    // began, and entry 0 ends at the current expiration.
                    for (int i = rs.PasswordHistory.Count - 1; i > 0; i--)
                        rs.PasswordHistory[i].ValidUntil = rs.PasswordHistory[i - 1].ValidSince;
                    if (rs.PasswordHistory.Count > 0)
                        rs.PasswordHistory[0].ValidUntil = rs.ExpirationTime;
                }
                EVENTLOG_PUBLISHER.EventWrite_EVENT_GET_MANAGED_ACCT_PWD(rq.ForestDnsName, rq.AccountName, identity.Name);

                // Same possible-misconfiguration event as for computers, keyed by the account
                // name.
                if (rs.ExpirationTime != DateTime.MinValue && string.IsNullOrEmpty(rs.Password))
                    EVENTLOG_PUBLISHER.EventWrite_EVENT_POSS_PERM_MISCONFIG(rq.ForestDnsName, rq.AccountName, identity.Name);

                return rs;
            }
            catch (FaultException<ServiceFault> fe)
            {
                // Validation and access faults are logged with their reason text and rethrown
                // unchanged.
                EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_GET_MANAGED_ACCT_PWD(rq.ForestDnsName, rq.AccountName, identity.Name, fe.Reason.GetMatchingTranslation().Text);
                throw fe;
            }
            catch (Exception e)
            {
                var fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotRetrievePassword;
                fault.Issue = "Cannot retrieve password";
                fault.Details = e.Message;
                EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_GET_MANAGED_ACCT_PWD(rq.ForestDnsName, rq.AccountName, identity.Name, e.Message);
                throw new FaultException<ServiceFault>(fault, new FaultReason(e.Message));
            }
        }

        /// <summary>
        /// Schedules a password reset for a managed domain account, mirroring ResetAdminPassword:
        /// forest check, GetAccountDN lookup, ValidateAccount, then ResetPasswordPermission for the
        /// caller before the reset runs with rq.WhenEffective. The response carries the account's
        /// DN.
        /// </summary>
        public ResetManagedAccountPasswordResponse ResetManagedAccountPassword(ResetManagedAccountPasswordRequest rq)
        {
            ResetManagedAccountPasswordResponse rs = new ResetManagedAccountPasswordResponse();
            var identity = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;

            var map = DomainMap.Instance;
            if (rq.ForestDnsName == null)
                rq.ForestDnsName = string.Empty;
            try
            {
                ValidateForest(rq.ForestDnsName);
                var results = AdmPwd.Utils.DirectoryUtils.GetAccountDN(rq.ForestDnsName, rq.AccountName);
                ValidateAccount(rq.AccountName, results);
                if (!map.GetDomainForDN(results[0]).HasPermissionOnADObject(ADRightType.ResetPasswordPermission, results[0], identity, pdsConfigurationManager.ConfigPDS.AccessControl))
                {
                    var fault = new ServiceFault { IssueCode = IssueType.AccessDenied, Issue = "Access denied", Details = rq.AccountName };
                    throw new FaultException<ServiceFault>(fault, new FaultReason(fault.Issue));
                }
                // The same DirectoryUtils.ResetPassword call used for computers is applied here to
                // the account DN.
                AdmPwd.Utils.DirectoryUtils.ResetPassword(results[0], rq.ForestDnsName, rq.WhenEffective);
                EVENTLOG_PUBLISHER.EventWrite_EVENT_RESET_MANAGED_ACCT_PWD(rq.ForestDnsName, rq.AccountName, identity.Name, rq.WhenEffective);
                rs.AccountDN = results[0];
                return rs;
            }
            catch (FaultException<ServiceFault> fe)
            {
                EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_RESET_MANAGED_ACCT_PWD(rq.ForestDnsName, rq.AccountName, identity.Name, fe.Reason.GetMatchingTranslation().Text);
                throw fe;
            }
            catch (Exception e)
            {
                // Errors that are not faults are logged and wrapped as CannotResetPassword, the
                // same code the computer reset uses.
                EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_RESET_MANAGED_ACCT_PWD(rq.ForestDnsName, rq.AccountName, identity.Name, e.Message);
                throw new FaultException<ServiceFault>(new ServiceFault
                {
                    IssueCode = IssueType.CannotResetPassword,
                    Issue = "Cannot reset password",
                    Details = e.Message
                }, new FaultReason(e.Message));
            }
        }

        /// <summary>
        /// Identity-neutral read that forwards to GetAdminPassword or GetManagedAccountPassword and
        /// copies their result fields into one shape; faults from those calls pass through
        /// unchanged. IsDeleted is forwarded only on the computer path.
        /// </summary>
        public GetPasswordResponse GetPassword(GetPasswordRequest rq)
        {
            switch (rq.Type)
            {
                case IdentityType.ComputerLocalAdmin:
                    var cmp = GetAdminPassword(new GetAdminPasswordRequest() { ComputerName = rq.Identity, IncludePasswordHistory = rq.IncludePasswordHistory, ComputerIsDeleted = rq.IsDeleted, ForestDnsName = rq.ForestDnsName });
                    return new GetPasswordResponse() { DN = cmp.ComputerDN, Name = cmp.ComputerName, Password = cmp.Password, ExpirationTime = cmp.ExpirationTime, KeyId = cmp.KeyId, PasswordHistory = cmp.PasswordHistory };
                case IdentityType.ManagedDomainAccount:
                    var acct = GetManagedAccountPassword(new GetManagedAccountPasswordRequest() { AccountName = rq.Identity, IncludePasswordHistory = rq.IncludePasswordHistory, ForestDnsName = rq.ForestDnsName });
                    return new GetPasswordResponse() { DN = acct.DN, Name = acct.AccountName, Password = acct.Password, ExpirationTime = acct.ExpirationTime, KeyId = acct.KeyID, PasswordHistory = acct.PasswordHistory };
            }
            // Any IdentityType not handled above ends here as an UnrecognizedIdentityType fault,
            // with the type's text as details.
            var fault = new ServiceFault { IssueCode = IssueType.UnrecognizedIdentityType, Issue = "Unrecognized identity type", Details = rq.Type.ToString() };
            throw new FaultException<ServiceFault>(fault, new FaultReason(fault.Issue));
        }

        /// <summary>
        /// Forwards a reset to the computer or account operation according to rq.Type and returns
        /// only the resulting DN; the inner operation performs all checks and logging.
        /// </summary>
        public ResetPasswordResponse ResetPassword(ResetPasswordRequest rq)
        {
            switch (rq.Type)
            {
                case IdentityType.ComputerLocalAdmin:
                    return new ResetPasswordResponse() { DN = ResetAdminPassword(new ResetAdminPasswordRequest() { ComputerName = rq.Identity, WhenEffective = rq.WhenEffective, ForestDnsName = rq.ForestDnsName }).ComputerDN };
                case IdentityType.ManagedDomainAccount:
                    return new ResetPasswordResponse() { DN = ResetManagedAccountPassword(new ResetManagedAccountPasswordRequest() { AccountName = rq.Identity, WhenEffective = rq.WhenEffective, ForestDnsName = rq.ForestDnsName }).AccountDN };
            }
            var fault = new ServiceFault { IssueCode = IssueType.UnrecognizedIdentityType, Issue = "Unrecognized identity type", Details = rq.Type.ToString() };
            throw new FaultException<ServiceFault>(fault, new FaultReason(fault.Issue));
        }

        /// <summary>
        /// Returns only the forest names, taken from GetSupportedForests called with a newly
        /// created request.
        /// </summary>
        public GetSupportedForestNameResponse GetSupportedForestNames()
        {
            var rs = new GetSupportedForestNameResponse();
            rs.ForestNames.AddRange(GetSupportedForests(new GetSupportedForestsRequest()).Forests.Select(f => f.ForestName));
            return rs;
        }

        /// <summary>
        /// Lists the configured supported forests. Plain callers get names only; when credentials
        /// are requested, each entry also carries the service account user, the password as stored
        /// in configuration and its KeyId.
        /// </summary>
        public GetSupportedForestsResponse GetSupportedForests(GetSupportedForestsRequest rq)
        {
            List<SupportedForrest> list = null;

            // Service account names, encrypted passwords and key IDs are for PDS admins alone.
            if (rq.isReturnCredentials && !IsPDSAdmin().IsPDSAdmin)
                throw new UnauthorizedAccessException("Access denied");

            // The flag is read again to choose the projection; the check above has already
            // rejected non-admins, so the credential branch runs only for PDS admins. That
            // rejection is thrown outside any try, as a plain UnauthorizedAccessException.
            if (rq.isReturnCredentials)
                list = pdsConfigurationManager.ConfigPDS.SupportedForests.Select(
                     f => new SupportedForrest()
                     {
                         ForestName = f.DnsName,
                         User = f.User,
                         Password = f.Password,
                         KeyId = f.KeyId
                     }).ToList<SupportedForrest>();
            else
                list = pdsConfigurationManager.ConfigPDS.SupportedForests.Select(
                    f => new SupportedForrest()
                    {
                        ForestName = f.DnsName
                    }).ToList<SupportedForrest>();

            return new GetSupportedForestsResponse() { Forests = list.ToArray() };
        }

        /// <summary>
        /// Adds or replaces a supported forest in the configuration and saves it, for PDS admins
        /// only. The admin check runs before the try, so a non-admin gets an
        /// UnauthorizedAccessException rather than a CannotUpsertSupportedForest fault.
        /// </summary>
        public UpsertSupportedForestResponse UpsertSupportedForest(UpsertSupportedForestRequest rq)
        {
            var status = IsPDSAdmin();
            if (!status.IsPDSAdmin)
                throw new UnauthorizedAccessException("Access denied");

            UpsertSupportedForestResponse rs = new UpsertSupportedForestResponse()
            {
                Forest = new SupportedForrest()
                {
                    ForestName = rq.UpsertForest.ForestName
                }
            };

            try
            {
                //Store encrypted password
                if (!string.IsNullOrEmpty(rq.UpsertForest.Password) && !string.IsNullOrEmpty(rq.UpsertForest.User) && rq.UpsertForest.KeyId.HasValue)
                {
                    // Credentials are stored only when the user, password and KeyId are all
                    // present; the plain password is encrypted through the key store, and only the
                    // encrypted form is saved and echoed back. Encrypt takes the key ID by
                    // reference, so it is first copied to a local.
                    uint keyId = rq.UpsertForest.KeyId.Value;
                    var encPassword = keyStore.Encrypt(ref keyId, rq.UpsertForest.Password);
                    pdsConfigurationManager.ConfigPDS.UpsertForest(new SupportedForest
                    {
                        ForestName = rq.UpsertForest.ForestName,
                        User = rq.UpsertForest.User,
                        Password = encPassword,
                        KeyId = rq.UpsertForest.KeyId.Value
                    });
                    rs.Forest.Password = encPassword;
                    rs.Forest.User = rq.UpsertForest.User;
                    rs.Forest.KeyId = rq.UpsertForest.KeyId;
                }
                else
                {
                    // With any of the three credential parts missing, the forest is saved by name
                    // alone, and the response reports an empty user and password and a null KeyId,
                    // whatever partial credentials were sent.
                    pdsConfigurationManager.ConfigPDS.UpsertForest(new SupportedForest
                    {
                        ForestName = rq.UpsertForest.ForestName
                    });
                    rs.Forest.Password = string.Empty;
                    rs.Forest.User = string.Empty;
                    rs.Forest.KeyId = null;
                }
                // The configuration is persisted only after UpsertForest succeeds; a failure in
                // encryption, upsert or save is logged and becomes a CannotUpsertSupportedForest
                // fault.
                pdsConfigurationManager.ConfigPDS.Save();
                // The event records the forest name and the user, which is empty for entries saved
                // by name alone.
                EVENTLOG_PUBLISHER.EventWrite_EVENT_SET_SUPPFOREST(rq.UpsertForest.ForestName, rs.Forest.User);
            }
            catch (Exception e)
            {
                var fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotUpsertSupportedForest;
                fault.Issue = "Cannot upsert supported forest";
                fault.Details = e.Message;
                EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_SET_SUPPFOREST(rq.UpsertForest.ForestName, e.Message);
                throw new FaultException<ServiceFault>(fault, new FaultReason(e.Message));
            }
            return rs;
        }
    }

#pragma warning restore CA1812
}
