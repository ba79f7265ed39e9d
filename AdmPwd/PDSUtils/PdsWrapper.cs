/*
 * Wraps the two service proxies of the password service behind static calls that take and return
 * the program's own types. Calls that configure forests, SID mappings, managed-account containers
 * and DNS, access-control and license settings go through a management client obtained per
 * endpoint. Key, password, permission and status calls go through a shared client from the same
 * connection singleton. Each method opens its client in a using block, builds one request, makes
 * one call, and copies the response fields into the caller-side type before the client is
 * disposed. Only GenerateKeyPair, GetPassword, GetSecurePassword and ResetPassword turn service
 * faults into PDSException.
 */
namespace AdmPwd.PDSUtils
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Security.Principal;
    using AdmPwd.Types;
    using AdmPwd.PDSUtils.PdsProxy;

    using PdsManagementClient = PdsManagementProxy.PdsManagementClient;
    using AdmPwdPdsClient = PdsProxy.AdmPwdPdsClient;
    using Complexity = PdsManagementProxy.Complexity;
    using ManagedAccountsContainer = Types.ManagedAccountsContainer;
    using KeyInfo = PdsProxy.KeyInfo;
    using PublicKey = Types.PublicKey;
    using PdsTypes = Types;
    using ServiceFault = PdsProxy.ServiceFault;
    using DomainStatus = PdsProxy.DomainStatus;

    /// <summary>
    /// No fields and no state of its own: every call is independent and depends only on
    /// ServiceConnection.Instance. The using aliases above pick one meaning for names that exist in
    /// several namespaces, so bare ManagedAccountsContainer and PublicKey mean the Types versions,
    /// while the proxy versions are always written with their PdsManagementProxy prefix.
    /// </summary>
    public static class PdsWrapper
    {
        #region PDS management APIs

        /// <summary>
        /// No client is opened here: the endpoints come straight from the connection singleton, and
        /// ToArray takes a snapshot of them as they are at the time of the call.
        /// </summary>
        public static PdsEndpoint[] GetPDS()
        {
            return ServiceConnection.Instance.GetPDS().ToArray<PdsEndpoint>();
        }

        /// <summary>
        /// Returns one SupportedForest for each forest the management service reports at the given
        /// endpoint, keeping the service's order.
        /// </summary>
        public static SupportedForest[] GetSupportedForest(PdsEndpoint Pds)
        {
            List<SupportedForest> forests = new List<SupportedForest>();

            // The management client is tied to the given endpoint and is disposed when the block
            // ends, so the loop below must finish inside it.
            using (PdsManagementClient management = ServiceConnection.Instance.GetManagementClient(Pds))
            {
                try
                {
                    foreach (PdsManagementProxy.SupportedForest Forest in management.GetSupportedForest(new PdsManagementProxy.GetSupportedForestRequest()).Forests)
                    {
                        // ForestName and KeyId are copied as they are, and a forest without an
                        // account keeps a null User.
                        SupportedForest supportedForest = new SupportedForest() { ForestName = Forest.ForestName, KeyId = Forest.KeyId };
                        if (Forest.User != null)
                        {
                            // The two-argument NetworkCredential constructor leaves Domain empty,
                            // so a name sent back as "CORP\svc" stays whole in UserName instead of
                            // being split the way AddSupportedForest and SetSupportedForest join
                            // it.
                            supportedForest.User = new NetworkCredential(Forest.User, Forest.Password);
                        }
                        forests.Add(supportedForest);
                    }
                    // An empty forest list from the service gives an empty array, not null.
                    return forests.ToArray<SupportedForest>();
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Registers a forest at the endpoint and returns the caller's forest name and credential
        /// together with the key id that the service reports back.
        /// </summary>
        public static SupportedForest AddSupportedForest(PdsEndpoint Pds, SupportedForest Forest)
        {
            using (PdsManagementClient management = ServiceConnection.Instance.GetManagementClient(Pds))
            {
                try
                {
                    // Request fields are filled one at a time because the account fields are set
                    // only when a credential was given.
                    PdsManagementProxy.AddSupportedForestRequest newForest = new PdsManagementProxy.AddSupportedForestRequest();
                    newForest.DnsName = Forest.ForestName;
                    newForest.KeyId = Forest.KeyId;
                    // With no credential, UserName and Password stay unset in the request.
                    if (Forest.User != null)
                    {
                        if (!string.IsNullOrEmpty(Forest.User.Domain))
                        {
                            // Domain and user are joined with a backslash; for example Domain
                            // "CORP" and UserName "svc" are sent as "CORP\svc", while an empty
                            // Domain sends just "svc".
                            newForest.UserName = Forest.User.Domain + @"\" + Forest.User.UserName;
                        }
                        else
                        {
                            newForest.UserName = Forest.User.UserName;
                        }
                        newForest.Password = Forest.User.Password;
                    }
                    // Any exception from the service call, fault or otherwise, passes to the
                    // caller unchanged.
                    PdsManagementProxy.AddSupportedForestResponse result = management.AddSupportedForest(newForest);

                    // KeyId is taken from the response, not from the input, so the returned object
                    // shows the key the service actually holds for the forest.
                    return new SupportedForest() { ForestName = Forest.ForestName, KeyId = result.KeyId, User = Forest.User };
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Updates an existing forest entry. The request is built the same way as in
        /// AddSupportedForest, and the result is shaped the same way.
        /// </summary>
        public static SupportedForest SetSupportedForest(PdsEndpoint Pds, SupportedForest Forest)
        {
            using (PdsManagementClient management = ServiceConnection.Instance.GetManagementClient(Pds))
            {
                try
                {
                    // The caller's KeyId is sent in the request, and the KeyId returned below
                    // comes from the service's response.
                    PdsManagementProxy.SetSupportedForestRequest setForest = new PdsManagementProxy.SetSupportedForestRequest() { DnsName = Forest.ForestName, KeyId = Forest.KeyId };
                    if (Forest.User != null)
                    {
                        if (!string.IsNullOrEmpty(Forest.User.Domain))
                        {
                            // Uses the same Domain\UserName joining rule as AddSupportedForest.
                            setForest.UserName = Forest.User.Domain + @"\" + Forest.User.UserName;
                        }
                        else
                        {
                            setForest.UserName = Forest.User.UserName;
                        }
                        setForest.Password = Forest.User.Password;
                    }
                    PdsManagementProxy.SetSupportedForestResponse result = management.SetSupportedForest(setForest);

                    // ForestName and User are echoed from the input; only KeyId reflects the
                    // service's reply.
                    return new SupportedForest() { ForestName = Forest.ForestName, KeyId = result.KeyId, User = Forest.User };
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Only ForestName is read from the argument; KeyId and User are ignored when the forest is
        /// removed.
        /// </summary>
        public static void RemoveSupportedForest(PdsEndpoint Pds, SupportedForest Forest)
        {
            using (PdsManagementClient management = ServiceConnection.Instance.GetManagementClient(Pds))
            {
                try
                {
                    PdsManagementProxy.RemoveSupportedForestRequest removeForest = new PdsManagementProxy.RemoveSupportedForestRequest();
                    removeForest.DnsName = Forest.ForestName;
                    management.RemoveSupportedForest(removeForest);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Sends a mapping between two security identifiers, with the SIDs converted to their
        /// string form (for example "S-1-5-32-544") through SecurityIdentifier.Value.
        /// </summary>
        public static void AddSidMapping(PdsEndpoint Pds, PdsTypes.SidMapping Mapping)
        {
            using (PdsManagementClient management = ServiceConnection.Instance.GetManagementClient(Pds))
            {
                try
                {
                    // Both PrimarySid and MappedSid are dereferenced here, so either one being
                    // null throws before any request is sent.
                    PdsManagementProxy.AddSidMappingRequest mapping = new PdsManagementProxy.AddSidMappingRequest()
                    {
                        PrimarySid = Mapping.PrimarySid.Value,
                        MappedSid = Mapping.MappedSid.Value,
                        Description = Mapping.Description
                    };
                    management.AddSidMapping(mapping);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Has the same request shape as AddSidMapping but calls SetSidMapping, so it changes an
        /// existing mapping instead of adding one.
        /// </summary>
        public static void UpdateSidMapping(PdsEndpoint Pds, PdsTypes.SidMapping Mapping)
        {
            using (PdsManagementClient management = ServiceConnection.Instance.GetManagementClient(Pds))
            {
                try
                {
                    PdsManagementProxy.SetSidMappingRequest mapping = new PdsManagementProxy.SetSidMappingRequest()
                    {
                        PrimarySid = Mapping.PrimarySid.Value,
                        MappedSid = Mapping.MappedSid.Value,
                        Description = Mapping.Description
                    };
                    management.SetSidMapping(mapping);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Reads every SID mapping at the endpoint and parses the string SIDs back into
        /// SecurityIdentifier objects.
        /// </summary>
        public static PdsTypes.SidMapping[] GetSidMapping(PdsEndpoint Pds)
        {
            using (PdsManagementClient management = ServiceConnection.Instance.GetManagementClient(Pds))
            {
                try
                {
                    PdsManagementProxy.GetSidMappingRequest request = new PdsManagementProxy.GetSidMappingRequest();

                    // Each string goes through the SecurityIdentifier(string) constructor, which
                    // throws on text that isn't a valid SID. A single bad entry fails the whole
                    // call, and no partial array is returned.
                    return management.GetSidMapping(request).Mappings.Select(x => new PdsTypes.SidMapping()
                    {
                        PrimarySid = new SecurityIdentifier(x.PrimarySid),
                        MappedSid = new SecurityIdentifier(x.MappedSid),
                        Description = x.Description
                    }).ToArray();
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// A mapping is removed by its primary SID alone; only the string form of that SID is sent.
        /// </summary>
        public static void RemoveSidMapping(PdsEndpoint Pds, SecurityIdentifier PrimarySid)
        {
            using (PdsManagementClient management = ServiceConnection.Instance.GetManagementClient(Pds))
            {
                try
                {
                    PdsManagementProxy.RemoveSidMappingRequest mapping = new PdsManagementProxy.RemoveSidMappingRequest()
                    {
                        PrimarySid = PrimarySid.Value
                    };
                    management.RemoveSidMapping(mapping);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Copies a container definition into the proxy's own ManagedAccountsContainer type and
        /// sends it for adding.
        /// </summary>
        public static void AddManagedAccountsContainer(PdsEndpoint Pds, ManagedAccountsContainer Container)
        {
            using (PdsManagementClient management = ServiceConnection.Instance.GetManagementClient(Pds))
            {
                try
                {
                    // Complexity is cast by underlying number between the caller's enum and the
                    // proxy's Complexity, so the two enums must keep matching numeric values, or
                    // the service gets a different setting than the caller chose.
                    PdsManagementProxy.AddManagedAccountsContainerRequest containerRequest = new PdsManagementProxy.AddManagedAccountsContainerRequest()
                    {
                        Container = new PdsManagementProxy.ManagedAccountsContainer()
                        {
                            DN = Container.DN,
                            KeyId = Container.KeyId,
                            PasswordAge = Container.PasswordAge,
                            PasswordComplexity = (Complexity)Container.Complexity,
                            PasswordHistory = Container.PasswordHistory,
                            PasswordHistoryLength = Container.PasswordHistoryLength,
                            PasswordLength = Container.PasswordLength
                        }
                    };

                    // The proxy method name is singular (AddManagedAccountContainer), unlike the
                    // wrapper's name.
                    management.AddManagedAccountContainer(containerRequest);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Has the same field mapping as AddManagedAccountsContainer, sent through the Set request
        /// so an existing container is changed.
        /// </summary>
        public static void SetManagedAccountsContainer(PdsEndpoint Pds, ManagedAccountsContainer Container)
        {
            using (PdsManagementClient management = ServiceConnection.Instance.GetManagementClient(Pds))
            {
                try
                {
                    PdsManagementProxy.SetManagedAccountsContainerRequest containerRequest = new PdsManagementProxy.SetManagedAccountsContainerRequest()
                    {
                        Container = new PdsManagementProxy.ManagedAccountsContainer()
                        {
                            DN = Container.DN,
                            KeyId = Container.KeyId,
                            PasswordAge = Container.PasswordAge,
                            PasswordComplexity = (Complexity)Container.Complexity,
                            PasswordHistory = Container.PasswordHistory,
                            PasswordHistoryLength = Container.PasswordHistoryLength,
                            PasswordLength = Container.PasswordLength
                        }
                    };

                    management.SetManagedAccountContainer(containerRequest);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Reverses the mapping of AddManagedAccountsContainer: the proxy's PasswordComplexity is
        /// cast numerically back to the caller's PasswordComplexity enum.
        /// </summary>
        public static PdsTypes.ManagedAccountsContainer[] GetManagedAccountsContainer(PdsEndpoint Pds)
        {
            using (PdsManagementClient management = ServiceConnection.Instance.GetManagementClient(Pds))
            {
                try
                {
                    PdsManagementProxy.GetManagedAccountsContainerRequest containerRequest = new PdsManagementProxy.GetManagedAccountsContainerRequest();

                    // The response property Container holds the whole collection, which is
                    // projected into an array while the client is still open.
                    return management.GetManagedAccountContainer(containerRequest)
                        .Container
                        .Select(x => new PdsTypes.ManagedAccountsContainer()
                        {
                            DN = x.DN,
                            Complexity = (PasswordComplexity)x.PasswordComplexity,
                            KeyId = x.KeyId,
                            PasswordAge = x.PasswordAge,
                            PasswordHistory = x.PasswordHistory,
                            PasswordHistoryLength = x.PasswordHistoryLength,
                            PasswordLength = x.PasswordLength
                        }).ToArray();
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// A container is identified only by its distinguished name, which is sent exactly as
        /// given.
        /// </summary>
        public static void RemoveManagedAccountsContainer(PdsEndpoint Pds, string DN)
        {
            using (PdsManagementClient management = ServiceConnection.Instance.GetManagementClient(Pds))
            {
                try
                {
                    PdsManagementProxy.RemoveManagedAccountsContainerRequest containerRequest = new PdsManagementProxy.RemoveManagedAccountsContainerRequest()
                    {
                        DN = DN
                    };

                    management.RemoveManagedAccountContainer(containerRequest);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// The new holder string is forwarded as is, with no check or formatting on this side.
        /// </summary>
        public static void TransferPdsAdminRole(PdsEndpoint Pds, string NewRoleHolder)
        {
            using (PdsManagementClient management = ServiceConnection.Instance.GetManagementClient(Pds))
            {
                try
                {
                    PdsManagementProxy.TransferPdsAdminRoleRequest transferRequest = new PdsManagementProxy.TransferPdsAdminRoleRequest();

                    transferRequest.NewRoleHolder = NewRoleHolder;
                    management.TransferPdsAdminRole(transferRequest);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// A null interval is forwarded as null in the request, not replaced with a default on this
        /// side.
        /// </summary>
        public static void UpdateManagedAccountsParameters(PdsEndpoint Pds, uint? ManagementInterval)
        {
            using (PdsManagementClient management = ServiceConnection.Instance.GetManagementClient(Pds))
            {
                try
                {
                    PdsManagementProxy.UpdateManagedAccountsParametersRequest updateRequest = new PdsManagementProxy.UpdateManagedAccountsParametersRequest();

                    updateRequest.ManagementInterval = ManagementInterval;
                    management.UpdateManagedAccountsParameters(updateRequest);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Only ManagementInterval is copied from the response into the caller's
        /// ManagedAccountsParameters.
        /// </summary>
        public static ManagedAccountsParameters GetManagedAccountsParameters(PdsEndpoint Pds)
        {
            using (PdsManagementClient management = ServiceConnection.Instance.GetManagementClient(Pds))
            {
                try
                {
                    // This call takes no request object, unlike the update methods.
                    PdsManagementProxy.GetManagedAccountsParametersResponse parameters = management.GetManagedAccountsParameters();

                    return new Types.ManagedAccountsParameters()
                    {
                        ManagementInterval = parameters.ManagementInterval
                    };
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Copies the five DNS registration settings one to one from the response.
        /// </summary>
        public static DnsParameters GetDnsParameters(PdsEndpoint Pds)
        {
            using (PdsManagementClient management = ServiceConnection.Instance.GetManagementClient(Pds))
            {
                try
                {
                    PdsManagementProxy.GetDnsParametersResponse parameters = management.GetDnsParameters();

                    return new Types.DnsParameters()
                    {
                        Priority = parameters.Priority,
                        RegistrationInterval = parameters.RegistrationInterval,
                        Ttl = parameters.Ttl,
                        UnregisterOnShutdown = parameters.UnregisterOnShutdown,
                        Weight = parameters.Weight
                    };
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Every argument is nullable and forwarded as is, so a caller can pass null for any
        /// setting. The parameter types fix the ranges: Priority and Weight are 0–255, and Ttl is
        /// 0–65535.
        /// </summary>
        public static void UpdateDnsParameters(PdsEndpoint Pds, byte? Priority, int? RegistrationInterval, ushort? Ttl, bool? UnregisterOnShutdown, byte? Weight)
        {
            using (PdsManagementClient management = ServiceConnection.Instance.GetManagementClient(Pds))
            {
                try
                {
                    PdsManagementProxy.UpdateDnsParametersRequest updateRequest = new PdsManagementProxy.UpdateDnsParametersRequest()
                    {
                        Priority = Priority,
                        RegistrationInterval = RegistrationInterval,
                        Ttl = Ttl,
                        UnregisterOnShutdown = UnregisterOnShutdown,
                        Weight = Weight
                    };

                    management.UpdateDnsParameters(updateRequest);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// The three flags are forwarded as nullable values, and the mandatory groups are sent as
        /// SID strings.
        /// </summary>
        public static void UpdateAccessControlParameters(PdsEndpoint Pds, bool? HonorAllExtendedRightsPermission, bool? HonorFullControlPermission, bool? HonorLocalGroupsFromRemoteComputerDomain, SecurityIdentifier[] MandatoryGroups)
        {
            using (PdsManagementClient management = ServiceConnection.Instance.GetManagementClient(Pds))
            {
                try
                {
                    // The null-conditional Select keeps null apart from empty: a null
                    // MandatoryGroups sends null, an empty array sends an empty array, and
                    // [S-1-5-32-544] becomes ["S-1-5-32-544"].
                    PdsManagementProxy.UpdateAccessControlParametersRequest updateRequest = new PdsManagementProxy.UpdateAccessControlParametersRequest()
                    {
                        HonorAllExtendedRightsPermission = HonorAllExtendedRightsPermission,
                        HonorFullControlPermission = HonorFullControlPermission,
                        HonorLocalGroupsFromRemoteComputerDomain = HonorLocalGroupsFromRemoteComputerDomain,
                        MandatoryGroups = MandatoryGroups?.Select(x => x.Value).ToArray()
                    };

                    management.UpdateAccessControlParameters(updateRequest);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public static AccessControlParameters GetAccessControlParameters(PdsEndpoint Pds)
        {
            using (PdsManagementClient management = ServiceConnection.Instance.GetManagementClient(Pds))
            {
                try
                {
                    PdsManagementProxy.GetAccessControlParametersResponse parameters = management.GetAccessControlParameters();

                    // Property names differ between the two sides:
                    // HonorAllExtendedRightsPermission becomes HonorAllExtendedRights, and
                    // HonorFullControlPermission becomes HonorFullControl.
                    return new AccessControlParameters()
                    {
                        HonorAllExtendedRights = parameters.HonorAllExtendedRightsPermission,
                        HonorFullControl = parameters.HonorFullControlPermission,
                        HonorLocalGroupsFromRemoteComputerDomain = parameters.HonorLocalGroupsFromRemoteComputerDomain,
                    };
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Maps the service's license info to LicenseParameters, renaming LicensedMachines to
        /// LicensedSeats and LicensedForest to Forest.
        /// </summary>
        public static LicenseParameters GetLicenseParameters(PdsEndpoint Pds)
        {
            using (PdsManagementClient management = ServiceConnection.Instance.GetManagementClient(Pds))
            {
                try
                {
                    PdsManagementProxy.GetLicenseResponse parameters = management.GetLicenseInfo();

                    return new Types.LicenseParameters()
                    {
                        ExpiresOn = parameters.ExpiresOn,
                        LicensedManagedAccounts = parameters.LicensedManagedAccounts,
                        LicensedSeats = parameters.LicensedMachines,
                        LicenseFilePath = parameters.LicenseFilePath,
                        Forest = parameters.LicensedForest
                    };
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns the service's role name wrapped in Role. There is no try block, so exceptions
        /// pass through just as they do in the methods that rethrow.
        /// </summary>
        public static Role GetPdsAdminRoleName(PdsEndpoint Pds)
        {
            using (PdsManagementClient management = ServiceConnection.Instance.GetManagementClient(Pds))
            {
                return new Role(management.GetPdsAdminsRoleName().PdsAdminRoleName);
            }
        }

        /// <summary>
        /// The path string is sent as given; this side doesn't resolve or check it.
        /// </summary>
        public static void UpdateLicenseFilePath(PdsEndpoint Pds, string FilePath)
        {
            using (PdsManagementClient management = ServiceConnection.Instance.GetManagementClient(Pds))
            {
                try
                {
                    PdsManagementProxy.UpdateLicenseFileRequest updateRequest = new PdsManagementProxy.UpdateLicenseFileRequest()
                    {
                        Path = FilePath
                    };

                    management.UpdateLicenseFile(updateRequest);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Asks the service for a new key pair of the given size and returns only its public part
        /// as PublicKey. It uses the shared client, not an endpoint-specific management client.
        /// </summary>
        public static PublicKey GenerateKeyPair(int KeySize)
        {
            // The try wraps the using, so the client is already disposed when the catch block
            // runs, and faults raised while the client is being obtained are converted too.
            try
            {
                using (AdmPwdPdsClient p = ServiceConnection.Instance.Client)
                {
                    GenerateKeyPairRequest request =
                        new GenerateKeyPairRequest();

                    request.KeySize = KeySize;

                    GenerateKeyPairResponse response =
                        p.GenerateKeyPair(request);

                    // The PublicKey is built from the four fields of response.Key: id, key
                    // material, size and type.
                    return new PublicKey(response.Key.ID, response.Key.Key, response.Key.Size, response.Key.Type);
                }
            }
            catch (System.ServiceModel.FaultException<ServiceFault> e)
            {
                // The fault's message and inner exception are kept; IssueCode is cast numerically
                // from the service's code into IssueType, so both enums must keep matching numeric
                // values.
                PDSException exception = new PDSException(e.Message, e.InnerException)
                {
                    IssueCode = (PdsTypes.IssueType)e.Detail.IssueCode,
                    Issue = e.Detail.Issue,
                    Details = e.Detail.Details
                };

                // AdditionalInfo can be absent, so its entries are appended only when the fault
                // carries them.
                if (e.Detail.AdditionalInfo != null)
                {
                    exception.AdditionalInformation.AddRange(e.Detail.AdditionalInfo);
                }

                // Only FaultException<ServiceFault> is converted; other exceptions, such as
                // communication errors, reach the caller with their original type.
                throw exception;
            }
        }

        #endregion

        #region PDS user APIs

        /// <summary>
        /// Fetches one public key by id. Unlike GenerateKeyPair, service faults come out here as
        /// raw FaultException&lt;ServiceFault&gt;.
        /// </summary>
        public static PublicKey GetPublicKey(uint KeyId)
        {
            using (AdmPwdPdsClient p = ServiceConnection.Instance.Client)
            {
                GetPublicKeyRequest request =
                    new GetPublicKeyRequest() { KeyId = KeyId };

                GetPublicKeyResponse response =
                    p.GetPublicKey(request);

                // Built from the same four fields that GenerateKeyPair uses.
                return new PublicKey(response.Key.ID, response.Key.Key, response.Key.Size, response.Key.Type);
            }
        }

        /// <summary>
        /// Returns every public key the service reports, in the service's order, or an empty list
        /// when it reports none.
        /// </summary>
        public static List<PublicKey> GetPublicKeys()
        {
            using (AdmPwdPdsClient p = ServiceConnection.Instance.Client)
            {
                GetPublicKeysRequest request =
                    new GetPublicKeysRequest() { };

                GetPublicKeysResponse response =
                    p.GetPublicKeys(request);

                List<PublicKey> result = new List<PublicKey>();
                // Each KeyInfo becomes one PublicKey built from ID, Key, Size and Type.
                foreach(KeyInfo key in response.Keys)
                {
                    result.Add(new PublicKey(key.ID, key.Key, key.Size, key.Type));
                }

                return result;
            }
        }

        /// <summary>
        /// Gets a computer's or account's password as plain text, optionally with its history.
        /// Identity and forest are sent as given, and Type is cast numerically to the proxy's
        /// IdentityType.
        /// </summary>
        public static PasswordInfo GetPassword(string ForestName, string Identity, PdsTypes.IdentityType Type, bool IncludePasswordHistory, bool IsDeleted)
        {
            using (AdmPwdPdsClient p = ServiceConnection.Instance.Client)
            {
                // The request is built outside the try, so only the service call and the response
                // mapping are covered by the fault conversion.
                GetPasswordRequest request =
                    new GetPasswordRequest()
                    {
                        Identity = Identity,
                        IncludePasswordHistory = IncludePasswordHistory,
                        IsDeleted = IsDeleted,
                        ForestDnsName = ForestName,
                        Type = (PdsProxy.IdentityType)Type
                    };

                try
                {
                    // The response's DN and ExpirationTime land in DistinguishedName and
                    // ExpirationTimestamp.
                    GetPasswordResponse response = p.GetPassword(request);

                    Types.PasswordInfo passwordInfo = new Types.PasswordInfo()
                        {
                            Name = response.Name,
                            DistinguishedName = response.DN,
                            ExpirationTimestamp = response.ExpirationTime,
                            KeyId = response.KeyId,
                            Password = response.Password
                        };

                    // Extract password history
                    if (response.PasswordHistory != null)
                    {
                        // History entries are appended in the order the service returns them; when
                        // the service sends no history, the list stays as PasswordInfo created it.
                        foreach (PwdInfo pi in response.PasswordHistory)
                        {
                            Types.PasswordHistory ph = new Types.PasswordHistory()
                                {
                                    ValidSince = pi.ValidSince, ValidUntil = pi.ValidUntil, Password = pi.Password, KeyId = pi.KeyId
                                };

                            passwordInfo.PasswordHistory.Add(ph);
                        }
                    }

                    return passwordInfo;
                }
                catch (System.ServiceModel.FaultException<ServiceFault> e)
                {
                    // Uses the same conversion of FaultException<ServiceFault> into PDSException
                    // as GenerateKeyPair.
                    PDSException exception = new PDSException(e.Message, e.InnerException)
                        {
                            IssueCode = (PdsTypes.IssueType) e.Detail.IssueCode,
                            Issue = e.Detail.Issue,
                            Details = e.Detail.Details
                        };

                    if (e.Detail.AdditionalInfo != null)
                    {
                        exception.AdditionalInformation.AddRange(e.Detail.AdditionalInfo);
                    }

                    throw exception;
                }
            }
        }

        /// <summary>
        /// Does the same request as GetPassword, but the current password and each history password
        /// are copied into secure strings instead of being kept as plain strings in the returned
        /// object.
        /// </summary>
        public static SecurePasswordInfo GetSecurePassword(string ForestName, string Identity, PdsTypes.IdentityType Type, bool IncludePasswordHistory, bool IsDeleted)
        {
            using (AdmPwdPdsClient p = ServiceConnection.Instance.Client)
            {
                GetPasswordRequest request =
                    new GetPasswordRequest()
                    {
                        Identity = Identity,
                        IncludePasswordHistory = IncludePasswordHistory,
                        IsDeleted = IsDeleted,
                        ForestDnsName = ForestName,
                        Type = (PdsProxy.IdentityType)Type
                    };

                try
                {
                    GetPasswordResponse response = p.GetPassword(request);

                    Types.SecurePasswordInfo passwordInfo = new Types.SecurePasswordInfo()
                    {
                        Name = response.Name,
                        DistinguishedName = response.DN,
                        ExpirationTimestamp = response.ExpirationTime,
                        KeyId = response.KeyId
                    };

                    // The secure string is filled one character at a time, because AppendChar is
                    // its only way to add text.
                    foreach(char ch in response.Password)
                    {
                        passwordInfo.Password.AppendChar(ch);
                    }

                    // Sealing must come after the last AppendChar, since a read-only secure string
                    // throws on any further append.
                    passwordInfo.Password.MakeReadOnly();

                    // Extract password history
                    if (response.PasswordHistory != null)
                    {
                        foreach (PwdInfo pi in response.PasswordHistory)
                        {
                            Types.SecurePasswordHistory ph = new Types.SecurePasswordHistory()
                            {
                                ValidSince = pi.ValidSince,
                                ValidUntil = pi.ValidUntil,
                                KeyId = pi.KeyId
                            };

                            // Each history entry gets its own secure string, filled and sealed in
                            // the same order as the current password.
                            foreach(char ch in pi.Password)
                            {
                                ph.Password.AppendChar(ch);
                            }

                            ph.Password.MakeReadOnly();

                            passwordInfo.PasswordHistory.Add(ph);
                        }
                    }

                    return passwordInfo;
                }
                catch (System.ServiceModel.FaultException<ServiceFault> e)
                {
                    // Uses the same PDSException conversion as GetPassword.
                    PDSException exception = new PDSException(e.Message, e.InnerException)
                    {
                        IssueCode = (PdsTypes.IssueType)e.Detail.IssueCode,
                        Issue = e.Detail.Issue,
                        Details = e.Detail.Details
                    };

                    if (e.Detail.AdditionalInfo != null)
                    {
                        exception.AdditionalInformation.AddRange(e.Detail.AdditionalInfo);
                    }

                    throw exception;
                }
            }
        }

        /// <summary>
        /// Schedules a password reset for the identity at WhenEffective, a time that is forwarded
        /// without changes.
        /// </summary>
        public static PasswordResetStatus ResetPassword(string ForestName, string Identity, PdsTypes.IdentityType Type, DateTime WhenEffective)
        {
            using (AdmPwdPdsClient p = ServiceConnection.Instance.Client)
            {
                ResetPasswordRequest request =
                    new ResetPasswordRequest()
                    {
                        Identity = Identity,
                        WhenEffective = WhenEffective,
                        ForestDnsName = ForestName,
                        Type = (PdsProxy.IdentityType) Type
                    };

                try
                {
                    ResetPasswordResponse response = p.ResetPassword(request);

                    // Success is always reported as PasswordReset, with the caller's Identity and
                    // the DN from the service; failures come out as PDSException, not as some
                    // other state.
                    return new PasswordResetStatus(Identity, response.DN, PasswordResetState.PasswordReset);
                }
                catch (System.ServiceModel.FaultException<ServiceFault> e)
                {
                    // Uses the same fault conversion as GetPassword, so a rejected reset throws
                    // instead of returning a status.
                    PDSException exception = new PDSException(e.Message, e.InnerException)
                    {
                        IssueCode = (PdsTypes.IssueType)e.Detail.IssueCode,
                        Issue = e.Detail.Issue,
                        Details = e.Detail.Details
                    };

                    if (e.Detail.AdditionalInfo != null)
                    {
                        exception.AdditionalInformation.AddRange(e.Detail.AdditionalInfo);
                    }

                    throw exception;
                }
            }
        }

        public static bool IsPDSAdmin()
        {
            using (AdmPwdPdsClient p = ServiceConnection.Instance.Client)
            {

                // Don't need to pass a request object
                IsPDSAdminResponse response = p.IsPDSAdmin();

                // The flag is returned exactly as the service reports it.
                return response.IsPDSAdmin;
            }
        }

        /// <summary>
        /// Lists the key sizes the service accepts, which are the values a caller can pass to
        /// GenerateKeyPair.
        /// </summary>
        public static List<KeySize> GetSupportedKeySizes()
        {
            using (AdmPwdPdsClient p = ServiceConnection.Instance.Client)
            {

                // Don't need to pass a request object
                GetSupportedKeySizesResponse response = p.GetSupportedKeySizes();

                // Convert our list of ints into a List<KeySize> to return.
                List<KeySize> result = new List<KeySize>();
                // Each integer size is wrapped in a KeySize, in the service's order.
                foreach(int k in response.KeySize)
                {
                    result.Add(new KeySize(k));
                }

                return result;
            }
        }

        public static Role GetKeyAdminsRoleName()
        {
            using (AdmPwdPdsClient p = ServiceConnection.Instance.Client)
            {

                // Don't need to pass a request object
                GetKeyAdminsRoleNameResponse response = p.GetKeyAdminsRoleName();

                // Like GetPdsAdminRoleName, but it reads the key admins role through the shared
                // client.
                return new Role(response.KeyAdminRoleName);
            }
        }

        /// <summary>
        /// Asks the service which permissions a user has on a computer in the named forest.
        /// </summary>
        public static UserPermissionStats GetUserPermissions(string ForestName, string ComputerName, string UserUpn)
        {
            using (AdmPwdPdsClient p = ServiceConnection.Instance.Client)
            {
                GetUserPermissionsRequest request =
                    new GetUserPermissionsRequest()
                    {
                        ComputerName = ComputerName,
                        ForestDnsName = ForestName,
                        UserUpn = UserUpn
                    };

                GetUserPermissionsResponse response = p.GetUserPermissions(request);
                // UserName is taken from the service's reply, not from the UserUpn argument, so it
                // shows the name the service resolved.
                UserPermissionStats stats = new UserPermissionStats() { UserName = response.User };

                foreach (PermissionStatsEntry e in response.Permissions)
                {
                    // Each entry keeps its access type, permission type and granting identity, in
                    // the order the service sends them.
                    stats.Permissions.Add(new PermissionEntry(e.AccessType, e.PermissionType, e.Identity));
                }

                return stats;
            }
        }

        /// <summary>
        /// Collects license totals and usage, plus one DomainStatus per domain in the service's
        /// reply.
        /// </summary>
        public static EnvironmentStatus GetEnvironmentStats()
        {
            using (AdmPwdPdsClient p = ServiceConnection.Instance.Client)
            {
                GetEnvironmentStatusRequest request =
                    new GetEnvironmentStatusRequest() { };

                GetEnvironmentStatusResponse response = p.GetEnvironmentStatus(request);
                EnvironmentStatus result = new EnvironmentStatus()
                {
                    LicensedMachines = response.LicensedMachines,
                    LicenseExpires = response.LicenseExpires,
                    MachineLicenseUsage = response.MachineLicenseUsage,
                    ManagedAccountsLicenseUsage = response.ManagedAccountsLicenseUsage,
                    LicensedManagedAccounts = response.LicensedManagedAccounts
                };

                // The proxy's DomainName becomes Name in the caller's DomainStatus; the other
                // counts are copied as they are.
                foreach (DomainStatus d in response.domains)
                {
                    Types.DomainStatus domain = new Types.DomainStatus()
                        {
                            ManagedMachines = d.ManagedMachines,
                            ManagedMachinesTotal = d.ManagedMachinesTotal,
                            Name = d.DomainName,
                            ManagedAccounts = d.ManagedAccounts
                        };

                    result.Domains.Add(domain);
                }

                return result;
            }
        }

        /// <summary>
        /// Returns only the forest names, through the shared client. GetSupportedForest gives the
        /// fuller records with key ids and credentials, but it needs a management endpoint.
        /// </summary>
        public static List<string> GetSupportedForestNames()
        {
            using (AdmPwdPdsClient p = ServiceConnection.Instance.Client)
            {

                // The names are copied into a new list, so changes the caller makes don't touch
                // the response array.
                return new List<string>(p.GetSupportedForestNames().ForestNames);
            }
        }

        #endregion
    }
}
