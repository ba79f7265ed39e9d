/*
 * Exposes the PDS management operations over WCF: supported forests with their stored credentials,
 * SID mappings, mandatory groups, managed account containers, the license file, DNS autodiscovery
 * settings, access control options and the admin role. Every operation except GetPdsAdminsRoleName
 * first reads the caller's Windows identity from the current operation context. All changing
 * operations, and some readers, then require membership in the configured admin role through
 * IsAdmin. The work is done on the shared _config object, with KeyStoreProvider encrypting and
 * decrypting forest passwords. Outcomes are written to the event log where a method does so, and
 * any exception leaves as a FaultException carrying a ServiceFault with an issue code, a short
 * text and the original message.
 */
using AdmPwd.PDS.KeyStore;
using AdmPwd.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.ServiceModel;

namespace AdmPwd.PDS
{
    /// <summary>
    /// With a single instance and multiple concurrency, one object serves every call and calls may
    /// run at the same time on different threads, so _config and anything reached through it is
    /// shared by all requests.
    /// </summary>
    [ServiceBehavior(
        Namespace = "http://schemas.lanvetec.com/services/AdmPwdPDS",
        InstanceContextMode = InstanceContextMode.Single,
        ConcurrencyMode = ConcurrencyMode.Multiple)
    ]
    /// <summary>
    /// Common RPC interface for AdmPwd.PDS management
    /// </summary>
    public class PdsManagement : IPdsManagement
    {
        /// <summary>
        /// Taken once from the configuration singleton when the instance is built; because the
        /// service has a single instance, every operation reads and writes this same configuration
        /// object.
        /// </summary>
        protected Config.PDS _config = Config.PDS.Instance;

        /// <summary>
        /// Asks a WindowsPrincipal built from the caller whether it is in the role named by
        /// _config.PDSAdmin.Role, read fresh on every call, so a role change made by
        /// TransferPdsAdminRole applies to the next request. Any exception from building the
        /// principal or from the role test becomes a fault with the CannotValidateAdminPrivilege
        /// code instead of a plain false.
        /// </summary>
        private bool IsAdmin(WindowsIdentity caller)
        {
            try
            {
                WindowsPrincipal principal = new WindowsPrincipal(caller);
                return principal.IsInRole(
                            _config.PDSAdmin.Role);

            }
            catch (Exception ex)
            {
                // Every caller invokes IsAdmin inside its own try block, so this fault is caught
                // there and wrapped again with that operation's issue code. Only its reason text
                // survives, as the Message and Details of the outer fault.
                throw new FaultException<ServiceFault>(
                    new ServiceFault()
                    {
                        IssueCode = IssueType.CannotValidateAdminPrivilege,
                        Issue = "Cannot validate admin privilege",
                        Details = ex.Message
                    }
                    , new FaultReason(ex.Message)
                    );
            }
        }

        #region AddSupportedForest

        /// <summary>
        /// Registers a new forest by DNS name, optionally with a user name and a password encrypted
        /// by the key store. The key id actually used is returned so the client knows which key
        /// protects the stored password.
        /// </summary>
        public AddSupportedForestResponse AddSupportedForest(AddSupportedForestRequest rq)
        {
            AddSupportedForestResponse response = new AddSupportedForestResponse();
            // Read before the try block, so a failure to obtain the identity propagates as is
            // rather than as a ServiceFault; the catch block below also depends on caller being
            // set.
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;
            try
            {
                // Raised inside the try so that a denied caller gets the same fault shape as any
                // other failure: the method's issue code, with "Access denied" as the reason.
                if (!IsAdmin(caller)) throw new UnauthorizedAccessException("Access denied");
                // Duplicates are found by a current-culture, case-insensitive comparison, so two
                // names that differ only in letter case count as the same forest. Stored entries
                // with a null DnsName never match.
                if (_config.SupportedForests
                    .Where(x => x.DnsName != null && x.DnsName.Equals(rq.DnsName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault() != null)
                {
                    throw new ArgumentException($"Forest already exists: {rq.DnsName}");
                }

                // Credentials are stored only when both the password and the user name are
                // non-empty. If either is missing, the forest is added by name alone and any
                // supplied password is dropped.
                if (!string.IsNullOrEmpty(rq.Password) && !String.IsNullOrEmpty(rq.UserName))
                {
                    // encrypt
                    IKeyStore keyStore = KeyStoreProvider.Instance;
                    // A missing KeyId is sent to the key store as 0; a supplied value is passed as
                    // given.
                    uint   keyId = (uint)(rq.KeyId == null ? 0: rq.KeyId);
                    // The key id goes in by ref, so the key store can change it. Whatever value it
                    // leaves in keyId is the one saved with the encrypted password and reported
                    // back in the response.
                    string encryptedPassword = keyStore.Encrypt(ref keyId, rq.Password);

                    _config.AddSupportedForest(rq.DnsName, keyId, rq.UserName, encryptedPassword, rq.OverrideForestName);
                    // Set only on the credential path; on the name-only path the response's KeyId
                    // is not assigned here.
                    response.KeyId = keyId;
                }
                else
                {
                    // Name-only overload: no user, password or key id is stored for this forest.
                    _config.AddSupportedForest(rq.DnsName);
                }

                // The success event is written only after the configuration call returned. A
                // failure in it is caught below, so the client gets a fault even though the forest
                // was already added.
                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ADD_SUPPFOREST(rq.DnsName, caller.Name);

            }
            catch (Exception ex)
            {
                ServiceFault fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotUpsertSupportedForest;
                fault.Issue = "Cannot add supported forest";
                fault.Details = ex.Message;

                // The failure event records the requested name, the caller and the exception
                // message before the fault is raised.
                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_ADD_SUPPFOREST(rq.DnsName, caller.Name, ex.Message);

                // The fault carries the ServiceFault as detail and the exception message as its
                // reason, so clients see the underlying text, for example "Forest already exists:
                // ..." or "Access denied".
                throw new FaultException<ServiceFault>(
                fault,
                new FaultReason(ex.Message)
                );
            }

            return response;
        }

        #endregion

        #region GetSupportedForest
        
        /// <summary>
        /// Returns all configured forests that have a DnsName, with stored passwords decrypted
        /// through the key store. The caller must hold the admin role.
        /// </summary>
        public GetSupportedForestResponse GetSupportedForest(GetSupportedForestRequest rq)
        {
            // Extract caller information
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;
            try
            {
                if (!IsAdmin(caller)) throw new UnauthorizedAccessException("Access denied");

                var keyStore = KeyStoreProvider.Instance;

                // For each forest with a DNS name, the password is decrypted only when a key id
                // was recorded and a password exists; otherwise the stored value, possibly null,
                // is returned unchanged. KeyId is reported as null when none was recorded. A
                // decryption failure for any one forest aborts the whole call with a fault.
                var forests = _config.SupportedForests
                    .Where(x => x.DnsName != null)
                    .Select(f => new SupportedForest()
                    {
                        ForestName = f.DnsName,
                        User = f.User,
                        Password = f.KeyIdSpecified && f.Password != null ? keyStore.Decrypt(f.KeyId, f.Password) : f.Password,
                        KeyId = !f.KeyIdSpecified ? (uint?)null : f.KeyId
                    }).ToList();

                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_GET_SUPPFORESTS(caller.Name);

                // The list is fully materialized by ToList before the success event is written, so
                // any decryption error surfaces before that event.
                return new GetSupportedForestResponse() { Forests = forests };
            }
            catch (Exception ex)
            {
                ServiceFault fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotUpsertSupportedForest;
                fault.Issue = "Cannot add supported forest";
                fault.Details = ex.Message;
                
                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_GET_SUPPFORESTS(caller.Name, ex.Message);

                throw new FaultException<ServiceFault>(
                fault,
                new FaultReason(ex.Message)
                );

            }
        }
        #endregion

        #region RemoveSupportedForest
        /// <summary>
        /// Deletes a supported forest by name after confirming it exists. Only the admin role may
        /// call it.
        /// </summary>
        public RemoveSupportedForestResponse RemoveSupportedForest(RemoveSupportedForestRequest rq)
        {
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;
            try
            {
                if (!IsAdmin(caller)) throw new UnauthorizedAccessException("Access denied");

                // Same case-insensitive lookup as AddSupportedForest. A missing or unknown name
                // fails here with "Forest not found", so nothing is removed and the error event is
                // written instead.
                if (_config.SupportedForests
                    .Where(x => x.DnsName != null && x.DnsName.Equals(rq.DnsName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault() == null)
                {
                    throw new ArgumentException($"Forest not found: {rq.DnsName}");
                }

                if (!string.IsNullOrEmpty(rq.DnsName))
                {
                    // The removal itself is delegated to the configuration, which receives the
                    // name as the client sent it, not the casing stored in the matching entry.
                    _config.RemoveSupportedForest(rq.DnsName);
                }
                else
                {
                    Logging.Diagnostics.WriteDiagnosticMessage("Remove supported forest: Forest name missing from request");
                }

                // Logged after the removal call returns, using the name from the request.
                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_REMOVE_SUPPFOREST(rq.DnsName, caller.Name);
            }
            catch (Exception ex)
            {
                ServiceFault fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotUpsertSupportedForest;
                fault.Issue = "Cannot add supported forest";
                fault.Details = ex.Message;
                
                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_REMOVE_SUPPFOREST(rq.DnsName, caller.Name, ex.Message);

                throw new FaultException<ServiceFault>(
                     fault,
                     new FaultReason(ex.Message)
                    );
            }


            return new RemoveSupportedForestResponse();
        }
        #endregion

        #region SetSupportedForest
        /// <summary>
        /// Updates an existing forest, either replacing its credentials with a newly encrypted
        /// password or calling the name-only update.
        /// </summary>
        public SetSupportedForestResponse SetSupportedForest(SetSupportedForestRequest rq)
        {
            SetSupportedForestResponse response = new SetSupportedForestResponse();

            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;
            try
            {
                if (!IsAdmin(caller)) throw new UnauthorizedAccessException("Access denied");
                // The existence check ignores case and skips entries whose DnsName is null.
                if (_config.SupportedForests
                    .Where(x => x.DnsName != null && x.DnsName.Equals(rq.DnsName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault() == null)
                {
                    throw new ArgumentException($"Forest not found: {rq.DnsName}");
                }

                // Unlike AddSupportedForest, this path also requires an explicit KeyId. A request
                // with user and password but no KeyId takes the name-only branch, so those
                // credentials are not stored.
                if (!string.IsNullOrEmpty(rq.Password) && !String.IsNullOrEmpty(rq.UserName) && rq.KeyId != null)
                {
                    // encrypt
                    IKeyStore keyStore = KeyStoreProvider.Instance;
                    // The cast is safe here because the condition above has already ruled out a
                    // null KeyId; Encrypt may still change the value through ref, as in
                    // AddSupportedForest.
                    uint keyId = (uint)rq.KeyId;
                    string encryptedPassword = keyStore.Encrypt(ref keyId, rq.Password);


                    // Stores the encrypted password with the key id returned by Encrypt, and that
                    // id is echoed in the response.
                    _config.SetSupportedForest(rq.DnsName, keyId, rq.UserName, encryptedPassword);
                    response.KeyId = keyId;
                }
                else
                {
                    // Name-only overload; the fields passed on the credential path are not sent.
                    _config.SetSupportedForest(rq.DnsName);
                }

                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_SET_SUPPFOREST(rq.DnsName, caller.Name);

            }
            catch (Exception ex)
            {
                ServiceFault fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotUpsertSupportedForest;
                fault.Issue = "Cannot update supported forest";
                fault.Details = ex.Message;
                
                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_SET_SUPPFOREST(rq.DnsName, caller.Name, ex.Message);

                throw new FaultException<ServiceFault>(
                fault,
                new FaultReason(ex.Message)
                );
            }

            return response;
        }
        #endregion

        #region AddSidMapping
        /// <summary>
        /// Adds a mapping from a primary SID to a mapped SID with a description. Apart from the
        /// admin test, any checking of the SID values is left to the configuration call.
        /// </summary>
        public AddSidMappingResponse AddSidMapping(AddSidMappingRequest rq)
        {
            AddSidMappingResponse response = new AddSidMappingResponse();
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;

            try
            {
                if (!IsAdmin(caller)) throw new UnauthorizedAccessException("Access denied");

                // Whatever _config.AddSidMapping throws, for example on an existing or malformed
                // entry, is logged and returned as a CannotAddSidMapping fault.
                _config.AddSidMapping(rq.PrimarySid, rq.MappedSid, rq.Description);

                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ADD_SIDMAPPING(rq.PrimarySid, rq.MappedSid, caller.Name);

            }
            catch (Exception ex)
            {
                ServiceFault fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotAddSidMapping;
                fault.Issue = "Cannot add SID mapping";
                fault.Details = ex.Message;

                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_ADD_SIDMAPPING(rq.PrimarySid, rq.MappedSid, caller.Name, ex.Message);

                throw new FaultException<ServiceFault>(
                    fault,
                    new FaultReason(ex.Message)
                   );
            }
            return response;
        }

        #endregion

        #region GetSidMapping
        /// <summary>
        /// Lists every SID mapping in the access-control configuration as string SIDs with
        /// descriptions. The caller must hold the admin role.
        /// </summary>
        public GetSidMappingResponse GetSidMapping(GetSidMappingRequest rq)
        {
            GetSidMappingResponse response = new GetSidMappingResponse();
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;

            try
            {
                if (!IsAdmin(caller)) throw new UnauthorizedAccessException("Access denied");

                // Each stored mapping is projected to its string forms; an empty configuration
                // yields an empty Mappings list rather than a fault.
                response.Mappings.AddRange(
                    _config
                    .AccessControl
                    .SidMappings
                    .Select(x => new SidMapping()
                    {
                        PrimarySid = x.PrimarySidString,
                        MappedSid = x.MappedSidString,
                        Description = x.Description
                    })
                    .ToArray());

                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_GET_SIDMAPPING(caller.Name);
            }
            catch (Exception ex)
            {
                ServiceFault fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotGetSidMapping;
                fault.Issue = "Cannot retrieve SID mapping";
                fault.Details = ex.Message;

                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_GET_SIDMAPPING(caller.Name, ex.Message);

                throw new FaultException<ServiceFault>(
                    fault,
                    new FaultReason(ex.Message));
            }

            return response;
        }

        #endregion

        #region SetSidMapping
        /// <summary>
        /// Changes an existing SID mapping via the configuration, logging success or failure with
        /// both SIDs and the caller.
        /// </summary>
        public SetSidMappingResponse SetSidMapping(SetSidMappingRequest rq)
        {
            SetSidMappingResponse response = new SetSidMappingResponse();
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;

            try
            {
                if (!IsAdmin(caller)) throw new UnauthorizedAccessException("Access denied");
                // The primary SID, mapped SID and description go to the configuration unchanged;
                // any lookup and validation happen there.
                _config.SetSidMapping(rq.PrimarySid, rq.MappedSid, rq.Description);

                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_SET_SIDMAPPING(rq.PrimarySid, rq.MappedSid, caller.Name);

            }
            catch (Exception ex)
            {
                ServiceFault fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotUpdateSidMapping;
                fault.Issue = "Cannot update SID mapping";
                fault.Details = ex.Message;

                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_SET_SIDMAPPING(rq.PrimarySid,rq.MappedSid, caller.Name, ex.Message);

                throw new FaultException<ServiceFault>(
                     fault,
                     new FaultReason(ex.Message)
                    );
            }
            return response;
        }

        #endregion

        #region RemoveSidMapping
        /// <summary>
        /// Removes the SID mapping keyed by its primary SID; only the primary SID from the request
        /// is used.
        /// </summary>
        public RemoveSidMappingResponse RemoveSidMapping(RemoveSidMappingRequest rq)
        {
            RemoveSidMappingResponse response = new RemoveSidMappingResponse();
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;

            try
            {
                if (!IsAdmin(caller)) throw new UnauthorizedAccessException("Access denied");
                // The configuration decides what happens when no mapping has this primary SID; any
                // exception it throws becomes a CannotRemoveSidMapping fault.
                _config.RemoveSidMapping(rq.PrimarySid);

                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_REMOVE_SIDMAPPING(rq.PrimarySid, caller.Name);
            }
            catch (Exception ex)
            {
                ServiceFault fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotRemoveSidMapping;
                fault.Issue = "Cannot remove SID mapping";
                fault.Details = ex.Message;

                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_REMOVE_SIDMAPPING(rq.PrimarySid, caller.Name, ex.Message);

                throw new FaultException<ServiceFault>(
                     fault,
                     new FaultReason(ex.Message)
                    );
            }
            return response;
        }

        #endregion

        #region AddMandatoryGroup
        /// <summary>
        /// Adds one group SID to the mandatory groups. Only members of the admin role may do so.
        /// </summary>
        public AddMandatoryGroupResponse AddMandatoryGroup(AddMandatoryGroupRequest rq)
        {
            AddMandatoryGroupResponse response = new AddMandatoryGroupResponse();
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;
            try
            {
                if (!IsAdmin(caller)) throw new UnauthorizedAccessException("Access denied");

                // The SID string is passed through as received; duplicate or invalid values are
                // handled, if at all, by the configuration method.
                _config.AddMandatoryGroup(rq.MandatoryGroupSid);

                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ADD_MANDATORYGROUP(rq.MandatoryGroupSid, caller.Name);
            }
            catch (Exception ex)
            {
                ServiceFault fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotAddMandatoryGroup;
                fault.Issue = "Cannot add mandatory group";
                fault.Details = ex.Message;
                
                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_ADD_MANDATORYGROUP(rq.MandatoryGroupSid, caller.Name, ex.Message);

                throw new FaultException<ServiceFault>(
                     fault,
                     new FaultReason(ex.Message)
                    );
            }
            return response;
        }
        #endregion

        #region GetMandatoryGroup
        /// <summary>
        /// Returns the SID strings of all mandatory groups. The caller must hold the admin role;
        /// this method writes no event on success or failure.
        /// </summary>
        public GetMandatoryGroupResponse GetMandatoryGroup(GetMandatoryGroupRequest rq)
        {
            GetMandatoryGroupResponse response = new GetMandatoryGroupResponse();
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;

            try
            {
                if (!IsAdmin(caller)) throw new UnauthorizedAccessException("Access denied");
                // The projection takes only SidString from each configured group, so the client
                // receives plain strings in configuration order.
                response.MandatoryGroups.AddRange(
                    _config
                    .AccessControl
                    .MandatoryGroups
                    .Select(x => x.SidString)
                    .ToArray());
            }
            catch (Exception ex)
            {
                throw new FaultException<ServiceFault>(
                    new ServiceFault()
                    {
                        IssueCode = IssueType.CannotAddMandatoryGroup,
                        Issue = "Cannot add mandatory group",
                        Details = ex.Message
                    },
                    new FaultReason(ex.Message));
            }

            return response;
        }
        #endregion

        #region RemoveMandatoryGroup
        /// <summary>
        /// Removes one group SID from the mandatory groups after the admin check, logging the
        /// outcome with the SID and caller.
        /// </summary>
        public RemoveMandatoryGroupResponse RemoveMandatoryGroup(RemoveMandatoryGroupRequest rq)
        {
            RemoveMandatoryGroupResponse response = new RemoveMandatoryGroupResponse();
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;
            try
            {
                if (!IsAdmin(caller)) throw new UnauthorizedAccessException("Access denied");
                // Missing SIDs and null input are left to the configuration method; any exception
                // it throws is reported through the catch below.
                _config.RemoveMandatoryGroup(rq.MandatoryGroupSid);

                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_REMOVE_MANDATORYGROUP(rq.MandatoryGroupSid, caller.Name);
            }
            catch (Exception ex)
            {
                ServiceFault fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotAddMandatoryGroup;
                fault.Issue = "Cannot add mandatory group";
                fault.Details = ex.Message;
                
                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_REMOVE_MANDATORYGROUP(rq.MandatoryGroupSid, caller.Name, ex.Message);

                throw new FaultException<ServiceFault>(
                     fault,
                     new FaultReason(ex.Message)
                    );
            }
            return response;
        }
        #endregion

        #region AddManagedAccountContainer
        /// <summary>
        /// Registers a container of managed accounts with its password policy: age, length, history
        /// length, complexity and key id.
        /// </summary>
        public AddManagedAccountsContainerResponse AddManagedAccountContainer(AddManagedAccountsContainerRequest rq)
        {
            AddManagedAccountsContainerResponse response = new AddManagedAccountsContainerResponse();
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;
            
            try
            {
                if (!IsAdmin(caller)) throw new UnauthorizedAccessException("Access denied");
                // Rejects a missing container object or distinguished name before anything reaches
                // the configuration.
                if (rq.Container == null || rq.Container.DN == null) throw new ArgumentException("Distinguished name of container must be specified");
                // The complexity value is converted between the contract enum and the
                // configuration enum by its underlying number, so the two enums must keep matching
                // numeric values. Other policy values are passed without range checks here.
                _config.AddManagedAccountsContainer(rq.Container.DN, rq.Container.PasswordAge, rq.Container.PasswordLength, rq.Container.PasswordHistoryLength, (Config.PasswordComplexity)rq.Container.PasswordComplexity, rq.Container.KeyId);

                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ADD_MANAGED_ACCOUNTS_CONTAINER(rq.Container.DN, caller.Name);
            }
            catch (Exception ex)
            {
                ServiceFault fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotAddMandatoryGroup;
                fault.Issue = "Cannot add managed accounts container";
                fault.Details = ex.Message;

                // The same null test is repeated so that the error event never dereferences a
                // missing container; such requests are logged under the placeholder "<Invalid
                // DN>".
                if(rq.Container == null || rq.Container.DN == null)
                {
                    Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_ADD_MANAGED_ACCOUNTS_CONTAINER("<Invalid DN>", caller.Name, ex.Message);
                }
                else
                {
                    Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_ADD_MANAGED_ACCOUNTS_CONTAINER(rq.Container.DN, caller.Name, ex.Message);
                }

                throw new FaultException<ServiceFault>(
                     fault,
                     new FaultReason(ex.Message)
                    );
            }
            return response;
        }

        #endregion

        #region GetManagedAccountContainer
        /// <summary>
        /// Lists all managed account containers with their password policies. This method writes no
        /// events.
        /// </summary>
        public GetManagedAccountsContainerResponse GetManagedAccountContainer(GetManagedAccountsContainerRequest rq)
        {
            GetManagedAccountsContainerResponse response = new GetManagedAccountsContainerResponse();
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;
            try
            {
                // The reverse enum conversion maps configuration complexity back to the contract
                // enum by numeric value. An empty container list gives an empty result.
                response.Container.AddRange(
                    _config
                    .ManagedAccounts
                    .Containers
                    .Select(x => new ManagedAccountsContainer()
                    {
                        DN = x.DistinguishedName,
                        KeyId = x.KeyId,
                        PasswordAge = x.PasswordAge,
                        PasswordComplexity = (Complexity)x.PasswordComplexity,
                        PasswordHistoryLength = x.PasswordHistoryLength,
                        PasswordLength = x.PasswordLength
                    }));
            }
            catch (Exception ex)
            {
                throw new FaultException<ServiceFault>(
                    new ServiceFault()
                    {
                        IssueCode = IssueType.CannotAddMandatoryGroup,
                        Issue = "Cannot get managed accounts container",
                        Details = ex.Message
                    },
                    new FaultReason(ex.Message));
            }

            return response;
        }


        #endregion

        #region SetManagedAccountContainer
        /// <summary>
        /// Replaces the password policy of an existing managed account container identified by its
        /// distinguished name.
        /// </summary>
        public SetManagedAccountsContainerResponse SetManagedAccountContainer(SetManagedAccountsContainerRequest rq)
        {
            SetManagedAccountsContainerResponse response = new SetManagedAccountsContainerResponse();
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;

            try
            {
                if (!IsAdmin(caller)) throw new UnauthorizedAccessException("Access denied");
                // Same guard as AddManagedAccountContainer: both the container and its DN must be
                // present before the configuration is touched.
                if (rq.Container == null || rq.Container.DN == null) throw new ArgumentException("Distinguished name of container must be specified");
                // All policy fields are sent together, so a caller that wants to change one
                // setting must send the current values of the rest.
                _config.SetManagedAccountsContainer(rq.Container.DN, rq.Container.PasswordAge, rq.Container.PasswordLength, rq.Container.PasswordHistoryLength, (Config.PasswordComplexity)rq.Container.PasswordComplexity, rq.Container.KeyId);
                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_SET_MANAGED_ACCOUNTS_CONTAINER(rq.Container.DN, caller.Name);
            }
            catch (Exception ex)
            {
                ServiceFault fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotAddMandatoryGroup;
                fault.Issue = "Cannot update managed accounts container";
                fault.Details = ex.Message;

                // Picks "<Invalid DN>" for the error event when the container or its DN is
                // missing, so the logging itself cannot fail on null.
                if (rq.Container == null || rq.Container.DN == null)
                {
                    Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_SET_MANAGED_ACCOUNTS_CONTAINER("<Invalid DN>", caller.Name, ex.Message);
                }
                else
                {
                    Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_SET_MANAGED_ACCOUNTS_CONTAINER(rq.Container.DN, caller.Name, ex.Message);
                }

                throw new FaultException<ServiceFault>(
                     fault,
                     new FaultReason(ex.Message)
                    );
            }
            return response;
        }

        #endregion

        #region RemoveManagedAccountContainer
        /// <summary>
        /// Removes a managed account container identified only by its distinguished name.
        /// </summary>
        public RemoveManagedAccountsContainerResponse RemoveManagedAccountContainer(RemoveManagedAccountsContainerRequest rq)
        {
            RemoveManagedAccountsContainerResponse response = new RemoveManagedAccountsContainerResponse();
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;

            try
            {
                if (!IsAdmin(caller)) throw new UnauthorizedAccessException("Access denied");
                // A null DN is rejected before the configuration call; an empty string passes this
                // check.
                if (rq.DN == null) throw new ArgumentException("Distinguished name of container must be specified");

                _config.RemoveManagedAccountsContainer(rq.DN);
                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_REMOVE_MANAGED_ACCOUNTS_CONTAINER(rq.DN, caller.Name);
            }
            catch (Exception ex)
            {

                ServiceFault fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotAddMandatoryGroup;
                fault.Issue = "Cannot remove managed accounts container";
                fault.Details = ex.Message;

                // Uses the placeholder name in the error event when no DN was supplied.
                if (rq.DN == null)
                {
                    Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_REMOVE_MANAGED_ACCOUNTS_CONTAINER("<Invalid DN>", caller.Name, ex.Message);
                }
                else
                {
                    Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_REMOVE_MANAGED_ACCOUNTS_CONTAINER(rq.DN, caller.Name, ex.Message);
                }

                throw new FaultException<ServiceFault>(
                     fault,
                     new FaultReason(ex.Message)
                    );
            }
            return response;
        }
        #endregion
           
        #region GetLicenseInfo
        /// <summary>
        /// Get license file options
        /// </summary>
        public GetLicenseResponse GetLicenseInfo()
        {
            // Reports the configured license file path together with the expiry, licensed forest,
            // seat count and managed-account count taken from the license data singleton.
            GetLicenseResponse response = new GetLicenseResponse();
            // Extract caller information
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;

            try
            {
                // The path is read from configuration first; if loading the license data then
                // throws, the call fails as a whole and no partial response is returned.
                response.LicenseFilePath = _config.License.File;
                var license = LicenseData.Instance;
                response.ExpiresOn = license.ExpirationTime;
                response.LicensedForest = license.ForestName;
                // Seat and account counts come from two separate sections of the license data; if
                // either section is missing, the resulting exception becomes a
                // CannotGetLicenseFile fault.
                response.LicensedMachines = license.Base.LicensedSeats;
                response.LicensedManagedAccounts = license.ManagedAccounts.LicensedAccounts; 
            }
            catch (Exception ex)
            {
                throw new FaultException<ServiceFault>(
                    new ServiceFault()
                    {
                        IssueCode = IssueType.CannotGetLicenseFile,
                        Issue = "Cannot retrieve license file details",
                        Details = ex.Message
                    },
                    new FaultReason(ex.Message));
            }

            return response;
        }
        #endregion

        #region UpdateLicenseFile
        /// <summary>
        /// Points the service at a different license file after checking that the file exists, then
        /// saves the configuration.
        /// </summary>
        public UpdateLicenseFileResponse UpdateLicenseFile(UpdateLicenseFileRequest rq)
        {
            UpdateLicenseFileResponse response = new UpdateLicenseFileResponse();
            // Extract caller information
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;
            try
            {
                if (!IsAdmin(caller)) throw new UnauthorizedAccessException("Access denied");
                // File.Exists returns false for a null, empty or unreadable path, so all of these
                // fail with a FileNotFoundException whose message is the requested path.
                if (!System.IO.File.Exists(rq.Path)) throw new System.IO.FileNotFoundException(rq.Path);

                // The path is assigned before Save. If Save throws, the new path is already set on
                // the shared configuration object, but the client still receives a fault.
                _config.License.File = rq.Path;
                _config.Save();

                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_UPDATE_LICENSE_FILE_PATH(caller.Name, rq.Path);

            }
            catch (Exception ex)
            {
                ServiceFault fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotUpdateLicenseFile;
                fault.Issue = "Cannot update license file details";
                fault.Details = ex.Message;

                // The failure event includes the requested path, even when the existence check
                // failed.
                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_UPDATE_LICENSE_FILE_PATH(caller.Name, rq.Path, ex.Message);

                throw new FaultException<ServiceFault>(
                     fault,
                     new FaultReason(ex.Message)
                    );
            }

            return response;
        }
        #endregion
        
        #region GetAutodiscoverDomains
        /// <summary>
        /// Returns the DNS names of all domains configured for autodiscovery publishing. The list
        /// is created up front, so an empty configuration gives an empty list.
        /// </summary>
        public GetAutodiscoverDomainResponse GetAutodiscoverDomain()
        {
            GetAutodiscoverDomainResponse response = new GetAutodiscoverDomainResponse();
            response.Domain = new List<string>();
            // Extract caller information
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;
            
            try
            {
                // If DomainsToPublish is null, the loop throws and the client receives a
                // CannotGetAutodiscoverDomain fault. Entries with a null DnsName are added as
                // null.
                foreach(Config.PDSDnsAutodiscoveryDomainToPublish domain in _config.Dns.Autodiscovery.DomainsToPublish)
                {
                    response.Domain.Add(domain.DnsName);
                }
            }
            catch (Exception ex)
            {
                throw new FaultException<ServiceFault>(
                    new ServiceFault()
                    {
                        IssueCode = IssueType.CannotGetAutodiscoverDomain,
                        Issue = "Cannot retrieve list of autodiscover domains",
                        Details = ex.Message
                    },
                    new FaultReason(ex.Message));
            }

            return response;
        }

        #endregion

        #region AddAutodiscoverDomain
        /// <summary>
        /// Appends one domain to the autodiscovery publishing list and saves the configuration.
        /// </summary>
        public AddAutodiscoverDomainResponse AddAutodiscoverDomain(AddAutodiscoverDomainRequest rq)
        {
            AddAutodiscoverDomainResponse response = new AddAutodiscoverDomainResponse();
            // Extract caller information
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;

            try
            {
                if (!IsAdmin(caller)) throw new UnauthorizedAccessException("Access denied");
                // The array is copied into a list, extended and assigned back, because an array
                // cannot grow in place. The new array takes effect only when it is assigned; the
                // lock keeps a concurrent change from being lost between copy and assignment.
                lock (_config)
                {
                    var autodiscoverDomains = _config.Dns.Autodiscovery.DomainsToPublish.ToList();
                    // No duplicate or null check is made, so adding a name that is already present
                    // creates a second entry with the same name.
                    autodiscoverDomains.Add( new Config.PDSDnsAutodiscoveryDomainToPublish() { DnsName = rq.Domain });
                    _config.Dns.Autodiscovery.DomainsToPublish = autodiscoverDomains.ToArray();
                    // Saving inside the lock keeps the persisted file consistent with the array
                    // just assigned, even if another add or remove is waiting.
                    _config.Save();
                }

                // Logged after the lock is released, so event writing does not hold up other
                // changes to the list.
                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ADD_AUTODISCOVER_DOMAIN(caller.Name, rq.Domain);

            }
            catch (Exception ex)
            {
                ServiceFault fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotUpdateAutodiscoverDomain;
                fault.Issue = "Cannot update ĺist of domains for autodiscovery publishing";
                fault.Details = ex.Message;

                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_ADD_AUTODISCOVER_DOMAIN(caller.Name, rq.Domain, ex.Message);

                throw new FaultException<ServiceFault>(
                     fault,
                     new FaultReason(ex.Message)
                    );
            }

            return response;
        }
        #endregion

        #region RemoveAutodiscoverDomain
        /// <summary>
        /// Removes every autodiscovery entry whose name matches the request, ignoring case, and
        /// saves the result.
        /// </summary>
        public RemoveAutodiscoverDomainResponse RemoveAutodiscoverDomain(RemoveAutodiscoverDomainRequest rq)
        {
            RemoveAutodiscoverDomainResponse response = new RemoveAutodiscoverDomainResponse();
            // Extract caller information
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;

            try
            {
                if (!IsAdmin(caller)) throw new UnauthorizedAccessException("Access denied");
                lock (_config)
                {
                    // A working copy is taken so that entries can be removed from it while the
                    // original array is still being searched.
                    var autodiscoverDomains = _config.Dns.Autodiscovery.DomainsToPublish.ToList();
                    // This lazy query runs over the original array, not the copy, so removing
                    // items from the copy does not disturb the enumeration below. It is evaluated
                    // twice, once by Any and once by foreach.
                    var domainToRemove = _config.Dns.Autodiscovery.DomainsToPublish.Where( x => x.DnsName != null && x.DnsName.Equals(rq.Domain, StringComparison.CurrentCultureIgnoreCase));
                    // A null or unknown domain matches nothing and stops here, before the
                    // configuration is changed or saved.
                    if (!domainToRemove.Any()) throw new ArgumentException($"Cannot find domain in configuratiuon of autodiscovery parameters: {rq.Domain}");
                    // All case-insensitive matches are removed. For example, entries "Dom.Test",
                    // "dom.test" and "Other" with request "DOM.TEST" leave only "Other".
                    foreach(var d in domainToRemove)
                    {
                        autodiscoverDomains.Remove(d);
                    }
                    // The reduced copy replaces the configured array and is saved while the lock
                    // is still held.
                    _config.Dns.Autodiscovery.DomainsToPublish = autodiscoverDomains.ToArray();
                    _config.Save();
                }

                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_REMOVE_AUTODISCOVER_DOMAIN(caller.Name, rq.Domain);
            }
            catch (Exception ex)
            {
                ServiceFault fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotUpdateAutodiscoverDomain;
                fault.Issue = "Cannot update ĺist of domains for autodiscovery publishing";
                fault.Details = ex.Message;

                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_REMOVE_AUTODISCOVER_DOMAIN(caller.Name, rq.Domain, ex.Message);

                throw new FaultException<ServiceFault>(
                     fault,
                     new FaultReason(ex.Message)
                    );
            }
            return response;
        }
        #endregion
     
        #region GetDnsParameters
        /// <summary>
        /// Copies the five autodiscovery DNS settings from configuration into the response; any
        /// failure in reading them is reported as CannotGetAutodiscoverDnsParameters.
        /// </summary>
        public GetDnsParametersResponse GetDnsParameters()
        {
            GetDnsParametersResponse response = new GetDnsParametersResponse();
            // Extract caller information
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;

            try
            {
                response.Priority = _config.Dns.Autodiscovery.Priority;
                response.RegistrationInterval = _config.Dns.Autodiscovery.RegistrationInterval;
                response.Ttl = _config.Dns.Autodiscovery.TTL;
                response.UnregisterOnShutdown = _config.Dns.Autodiscovery.UnregisterOnShutdown;
                response.Weight = _config.Dns.Autodiscovery.Weight;
            }
            catch (Exception ex)
            {
                throw new FaultException<ServiceFault>(
                    new ServiceFault()
                    {
                        IssueCode = IssueType.CannotGetAutodiscoverDnsParameters,
                        Issue = "Cannot get autodiscover DNS parameters",
                        Details = ex.Message
                    },
                    new FaultReason(ex.Message));
            }
            return response;
        }
        #endregion

        #region UpdateDnsParameters
        /// <summary>
        /// Partial update of the autodiscovery DNS settings: each nullable field in the request is
        /// applied only when present.
        /// </summary>
        public UpdateDnsParametersResponse UpdateDnsParameters(UpdateDnsParametersRequest rq)
        {
            UpdateDnsParametersResponse response = new UpdateDnsParametersResponse();
            // Extract caller information
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;

            try
            {
                if (!IsAdmin(caller)) throw new UnauthorizedAccessException("Access denied");
                // For example, a request carrying only Ttl changes TTL and leaves priority,
                // interval, weight and the unregister flag unchanged. Values are stored without
                // range checks.
                if(rq.Priority != null)
                {
                    _config.Dns.Autodiscovery.Priority = rq.Priority.Value;
                }

                if (rq.RegistrationInterval != null)
                {
                    _config.Dns.Autodiscovery.RegistrationInterval = rq.RegistrationInterval.Value;
                }

                if(rq.Ttl != null)
                {
                    _config.Dns.Autodiscovery.TTL = rq.Ttl.Value;
                }

                if(rq.UnregisterOnShutdown != null)
                {
                    _config.Dns.Autodiscovery.UnregisterOnShutdown = rq.UnregisterOnShutdown.Value;
                }

                if(rq.Weight != null)
                {
                    _config.Dns.Autodiscovery.Weight = rq.Weight.Value;
                }
                // Save runs even when no field was supplied, rewriting the configuration
                // unchanged.
                _config.Save();

                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_UPDATE_DNS_PARAMS(caller.Name);
            }
            catch (Exception ex)
            {
                ServiceFault fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotGetAutodiscoverDnsParameters;
                fault.Issue = "Cannot update autodiscover DNS parameters";
                fault.Details = ex.Message;

                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_UPDATE_DNS_PARAMS(caller.Name, ex.Message);

                throw new FaultException<ServiceFault>(
                     fault,
                     new FaultReason(ex.Message)
                    );
            }

            return response;
        }

        #endregion

        #region TransferPdsAdminRole
        /// <summary>
        /// Replaces the name of the role that IsAdmin checks. The caller must already hold the
        /// current role.
        /// </summary>
        public TransferPdsAdminRoleResponse TransferPdsAdminRole(TransferPdsAdminRoleRequest rq)
        {
            TransferPdsAdminRoleResponse response = new TransferPdsAdminRoleResponse();
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;

            try
            {
                if (!IsAdmin(caller)) throw new UnauthorizedAccessException("Access denied");

                // Get current admin role for diagnostic purposes
                string oldRole = _config.PDSAdmin.Role;

                // Update config
                _config.PDSAdmin.Role = rq.NewRoleHolder;
                // Once saved, IsAdmin tests the new role on every later request, so a caller
                // outside the new role loses management access immediately. The new value is
                // stored as given.
                _config.Save();

                // The event records both the previous and the new role name, which is why the old
                // value is read before it is overwritten.
                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_TRANSFER_PDS_ADMIN_ROLE(caller.Name, oldRole, rq.NewRoleHolder);
            }
            catch (Exception ex)
            {
                ServiceFault fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotTransfrerPdsAdminRole;
                fault.Issue = "Cannot transfer PDS admin role";
                fault.Details = ex.Message;

                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_TRANSFER_PDS_ADMIN_ROLE(caller.Name, ex.Message);

                throw new FaultException<ServiceFault>(
                     fault,
                     new FaultReason(ex.Message)
                    );

            }
            return response;
        }
        #endregion
        
        #region GetAccessControlParameters
        /// <summary>
        /// Returns the three access-control flags and the mandatory group SIDs in a single
        /// response.
        /// </summary>
        public GetAccessControlParametersResponse GetAccessControlParameters()
        {
            GetAccessControlParametersResponse response = new GetAccessControlParametersResponse();
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;

            try
            {
                response.HonorAllExtendedRightsPermission = _config.AccessControl.HonorAllExtendedRightsPermission;
                response.HonorFullControlPermission = _config.AccessControl.HonorFullControlPermission;
                response.HonorLocalGroupsFromRemoteComputerDomain = _config.AccessControl.HonorLocalGroupsFromRemoteComputerDomain;
                // Only the SID strings are returned; the list order follows the configuration.
                response.MandatoryGroups = _config.AccessControl.MandatoryGroups
                    .Select(x => x.SidString)
                    .ToArray();
            }
            catch (Exception ex)
            {
                throw new FaultException<ServiceFault>(
                    new ServiceFault()
                    {
                        IssueCode = IssueType.CannotGetAccessControlParameters,
                        Issue = "Cannot get access control parameters",
                        Details = ex.Message
                    },
                    new FaultReason(ex.Message));
            }

            return response;
        }

        #endregion

        #region UpdateAccessControlParameters
        /// <summary>
        /// Partial update of access-control settings: the nullable flags are applied only when
        /// present, and the mandatory group list is replaced as a whole.
        /// </summary>
        public UpdateAccessControlParametersResponse UpdateAccessControlParameters(UpdateAccessControlParametersRequest rq)
        {
            UpdateAccessControlParametersResponse response = new UpdateAccessControlParametersResponse();
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;

            try
            {
                if (!IsAdmin(caller)) throw new UnauthorizedAccessException("Access denied");
                if(rq.HonorAllExtendedRightsPermission != null)
                {
                    _config.AccessControl.HonorAllExtendedRightsPermission = rq.HonorAllExtendedRightsPermission.Value;
                }
                if(rq.HonorFullControlPermission != null)
                {
                    _config.AccessControl.HonorFullControlPermission = rq.HonorFullControlPermission.Value;
                }

                if(rq.HonorLocalGroupsFromRemoteComputerDomain != null)
                {
                    _config.AccessControl.HonorLocalGroupsFromRemoteComputerDomain = rq.HonorLocalGroupsFromRemoteComputerDomain.Value;
                }

                // A null list keeps the current mandatory groups, while an empty array clears them
                // all. For example, sending two SIDs leaves exactly those two groups, whatever was
                // configured before.
                if(rq.MandatoryGroups != null)
                {
                    List<Config.PDSAccessControlMandatoryGroup> mandatoryGroups = new List<Config.PDSAccessControlMandatoryGroup>();
                    foreach(string mandatoryGroup in rq.MandatoryGroups)
                    {
                        Config.PDSAccessControlMandatoryGroup g = new Config.PDSAccessControlMandatoryGroup() { SidString = mandatoryGroup};
                        mandatoryGroups.Add(g);
                    }
                    // New group objects are built with only SidString set, and each string is
                    // taken as sent, with no validation or duplicate removal.
                    _config.AccessControl.MandatoryGroups = mandatoryGroups.ToArray();
                }
                // A single Save persists every change made in this call; if an earlier assignment
                // throws, nothing is saved here and the client receives a fault.
                _config.Save();

                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_UPDATE_ACCESS_CONTROL_PARAMS(caller.Name);
            }
            catch(Exception ex)
            {
                ServiceFault fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotUpdateAccessControlParameters;
                fault.Issue = "Cannot update access control parameters";
                fault.Details = ex.Message;

                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_UPDATE_ACCESS_CONTROL_PARAMS(caller.Name, ex.Message);

                throw new FaultException<ServiceFault>(
                     fault,
                     new FaultReason(ex.Message)
                    );
            }
            return response;
        }
        #endregion
        
        #region GetManagedAccountsParameters
        /// <summary>
        /// Returns the password management interval for managed accounts; this method writes no
        /// events.
        /// </summary>
        public GetManagedAccountsParametersResponse GetManagedAccountsParameters()
        {
            GetManagedAccountsParametersResponse response = new GetManagedAccountsParametersResponse();
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;

            try
            {
                response.ManagementInterval = _config.ManagedAccounts.PasswordManagementInterval;

            }
            catch(Exception ex)
            {
                throw new FaultException<ServiceFault>(
                    new ServiceFault()
                    {
                        IssueCode = IssueType.CannotGetManagedAccountsParameters,
                        Issue = "Cannot get managed accounts parameters",
                        Details = ex.Message
                    },
                    new FaultReason(ex.Message));

            }

            return response;
        }
        #endregion

        #region UpdateManagedAccountsParameters
        /// <summary>
        /// Updates the managed accounts password management interval when it is supplied, and then
        /// saves the configuration.
        /// </summary>
        public UpdateManagedAccountsParametersResponse UpdateManagedAccountsParameters(UpdateManagedAccountsParametersRequest rq)
        {
            UpdateManagedAccountsParametersResponse response = new UpdateManagedAccountsParametersResponse();
            WindowsIdentity caller = OperationContext.Current.ServiceSecurityContext.WindowsIdentity;

            try
            {
                if (!IsAdmin(caller)) throw new UnauthorizedAccessException("Access denied");
                // A missing interval leaves the current value in place; a supplied one is stored
                // without range checks.
                if(rq.ManagementInterval != null)
                {
                    _config.ManagedAccounts.PasswordManagementInterval = rq.ManagementInterval.Value;
                }
                // As in the other update methods, Save runs even when nothing was changed.
                _config.Save();

                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_UPDATE_MANAGED_ACCOUNT_PARAMS(caller.Name);
            }
            catch(Exception ex)
            {
                ServiceFault fault = new ServiceFault();
                fault.IssueCode = IssueType.CannotUpdateManagedAccountsParameters;
                fault.Issue = "Cannot update managed accounts parameters";
                fault.Details = ex.Message;

                Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_UPDATE_MANAGED_ACCOUNT_PARAMS(caller.Name, ex.Message);

                throw new FaultException<ServiceFault>(
                     fault,
                     new FaultReason(ex.Message)
                    );
            }
            return response;
        }
        #endregion

        #region GetPdsAdminsRoleName
        /// <summary>
        /// Returns the configured admin role name without reading the caller's identity or calling
        /// IsAdmin.
        /// </summary>
        public GetPdsRoleNameResponse GetPdsAdminsRoleName()
        {
            GetPdsRoleNameResponse response = new GetPdsRoleNameResponse();

            try
            {
                // The response is returned from inside the try; only an exception while reading
                // the configuration reaches the fault path, which uses the KeyAdminRoleNotFound
                // code.
                response.PdsAdminRoleName = _config.PDSAdmin.Role;
                return response;
            }
            catch (Exception ex)
            {
                throw new FaultException<ServiceFault>
                    (new ServiceFault()
                    {
                        IssueCode = IssueType.KeyAdminRoleNotFound,
                        Issue = "Cannot get PDS admins role name",
                        Details = ex.Message
                    },
                    new FaultReason(ex.Message)
                    );

            }
        }
        #endregion

    }
}
