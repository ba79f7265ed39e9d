/*
 * Writes ETW events through one shared EventProviderVersionTwo, using System.Diagnostics.Eventing
 * descriptors. Each public EventWrite_ method pairs one static EventDescriptor with its payload
 * values. Most of them first ask the provider whether it is enabled and return true without
 * writing if not. Otherwise they pass the descriptor by ref to a typed Template method on the
 * provider. Several single-string events skip that check and go straight to WriteEvent. The
 * provider and all descriptors are static fields shared by every caller, and the class keeps no
 * other state. Each method hands the provider's bool result back unchanged.
 */
namespace AdmPwd.PDS.Logging
{
    using System;
    using System.Diagnostics.Eventing;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Callers never build descriptors or payloads themselves; they pick the EventWrite_ method
    /// whose parameters fit the event. Events with the same parameter list share one Template
    /// method and differ only in the descriptor passed, as the SRV record update and remove
    /// failures do.
    /// </summary>
    public static class EVENTLOG_PUBLISHER
    {
        /// <summary>
        /// Every event in this class is written through this single provider, identified by the
        /// fixed GUID that sessions use to enable it. Changing the GUID would move all these events
        /// to a different provider identity. Being static, it is built once by the type initializer
        /// and reused by all threads and calls.
        /// </summary>
        internal static EventProviderVersionTwo m_provider = new EventProviderVersionTwo(new Guid(0xca177359, 0xaac, 0x4e25, 0xb9, 0x37, 0xcf, 0xd4, 0xec, 0x28, 0xfa, 0x24));

        /// <summary>
        /// Shape used by most writers: when IsEnabled reports false the method returns true without
        /// building a payload. A caller therefore sees the same result for "nothing listening" and
        /// "written", and a false can only come from the provider call. This one is error 0xd1
        /// (209) in task 1.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_FOREST_LOAD(string Forest, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_ERR_Forest(ref EVENT_ERR_FOREST_LOAD, Forest, Error);
        }

        /// <summary>
        /// Failure partner of EventWrite_EVENT_GEN_KEYPAIR: 0x44c (1100) against 0x3e8 (1000). The
        /// descriptor is written at warning level 3, not error level.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_GEN_KEYPAIR(string User, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_ERR_Keygen(ref EVENT_ERR_GEN_KEYPAIR, User, Error);
        }

        /// <summary>
        /// Four strings in fixed order: forest, account, user, error. All are strings, so a swapped
        /// argument would still compile but label the fields wrongly. The descriptor is 0x44f
        /// (1103), paired with EVENT_GET_MANAGED_ACCT_PWD at 0x3eb (1003).
        /// </summary>
        public static bool EventWrite_EVENT_ERR_GET_MANAGED_ACCT_PWD(string Forest, string Account, string User, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_GET_MANAGED_ACCT_PWD_ERR(ref EVENT_ERR_GET_MANAGED_ACCT_PWD, Forest, Account, User, Error);
        }

        /// <summary>
        /// There is no IsEnabled guard here: the DN goes straight to the provider's WriteEvent, and
        /// its result is returned as is. Error 0xd3 (211), task 1.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_GET_OBJECT_ACL(string DN)
        {
            return m_provider.WriteEvent(ref EVENT_ERR_GET_OBJECT_ACL, DN);
        }

        /// <summary>
        /// IsDeleted travels as a bool between Computer and User, the same leading layout
        /// EventWrite_EVENT_GET_PWD uses. A failed request and a successful one for the same
        /// computer therefore carry matching first fields. Warning 0x44d.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_GET_PWD(string Forest, string Computer, bool IsDeleted, string User, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_GET_PWD_ERR(ref EVENT_ERR_GET_PWD, Forest, Computer, IsDeleted, User, Error);
        }

        /// <summary>
        /// Keystore lookup failure, error 0xcf (207) in task 1. It is written unguarded, with the
        /// path as its only string.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_KEYSTORE_FIND(string Path)
        {
            return m_provider.WriteEvent(ref EVENT_ERR_KEYSTORE_FIND, Path);
        }

        /// <summary>
        /// Error 210 (0xd2, given in decimal at its descriptor). Only the error text is recorded,
        /// unlike EventWrite_EVENT_ERR_FOREST_LOAD, which also names the forest.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_LOCAL_FOREST_LOAD(string Error)
        {
            return m_provider.WriteEvent(ref EVENT_ERR_LOCAL_FOREST_LOAD, Error);
        }

        /// <summary>
        /// Task 4 error 0xc80 (3200), 200 above its success event EVENT_MA_PASSWORD_UPDATED at
        /// 0xbb8 (3000). The success form records only the object; this one adds the error string.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_MA_PASSWORD_UPDATED(string Object, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_ERR_Object(ref EVENT_ERR_MA_PASSWORD_UPDATED, Object, Error);
        }

        /// <summary>
        /// Error 0xc82 (3202), the failure side of EVENT_MA_PWD_HISTORY_UPDATED at 0xbba (3002). It
        /// shares TemplateTemplate_ERR_Object with the password-update failure, so the two records
        /// have the same layout and differ only by descriptor.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_MA_PWD_HISTORY_UPDATED(string Object, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_ERR_Object(ref EVENT_ERR_MA_PWD_HISTORY_UPDATED, Object, Error);
        }

        /// <summary>
        /// General task 4 error 0xc81 (3201) that names no object. The error text goes to
        /// WriteEvent without an IsEnabled check in this method.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_MA_PWD_MGMT(string Error)
        {
            return m_provider.WriteEvent(ref EVENT_ERR_MA_PWD_MGMT, Error);
        }

        /// <summary>
        /// Listener open failure, error 0xd4 (212), the highest task 1 error id. The service name
        /// comes first, then the error text.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_OPEN_SERVICE_LISTENER(string Service, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_ERR_OPEN_SERVICE_LISTENER(ref EVENT_ERR_OPEN_SERVICE_LISTENER, Service, Error);
        }

        /// <summary>
        /// Warning 0x450 (1104), the failure side of EVENT_RESET_MANAGED_ACCT_PWD at 0x3ec (1004).
        /// Where the success form ends with an Expiration DateTime, this one ends with an error
        /// string.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_RESET_MANAGED_ACCT_PWD(string Forest, string Account, string User, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_ERR_RESET_MANAGED_ACCT_PWD(ref EVENT_ERR_RESET_MANAGED_ACCT_PWD, Forest, Account, User, Error);
        }

        /// <summary>
        /// Warning 0x44e (1102) for a failed computer password reset. The success form,
        /// EVENT_RESET_PWD at 0x3ea (1002), records the new Expiration instead of an error.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_RESET_PWD(string Forest, string Computer, string User, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_ERR_RESET_COMP_PWD(ref EVENT_ERR_RESET_PWD, Forest, Computer, User, Error);
        }

        /// <summary>
        /// First of two overloads that write EVENT_ERR_SET_SUPPFOREST (0x453). This one sends
        /// forest and error through TemplateTemplate_ERR_SupportedForest. The three-string overload
        /// further down adds User through TemplateTemplate_STRING_3. Both produce the same event
        /// id, so records under 1107 can have either payload shape.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_SET_SUPPFOREST(string Forest, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_ERR_SupportedForest(ref EVENT_ERR_SET_SUPPFOREST, Forest, Error);
        }

        /// <summary>
        /// Removal failure, error 0xcb (203), 100 above EVENT_SRV_RECORD_REMOVED at 0x67 (103).
        /// </summary>
        public static bool EventWrite_EVENT_ERR_SRV_RECORD_REMOVE(string Record, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_ERR_SRV_RECORD(ref EVENT_ERR_SRV_RECORD_REMOVE, Record, Error);
        }

        /// <summary>
        /// Update failure, error 0xca (202), paired with EVENT_SRV_RECORD_UPDATED at 0x66 (102). It
        /// uses the same template as the removal failure, so only the descriptor tells them apart.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_SRV_RECORD_UPDATE(string Record, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_ERR_SRV_RECORD(ref EVENT_ERR_SRV_RECORD_UPDATE, Record, Error);
        }

        /// <summary>
        /// Catch-all SRV error 0xd0 (208) holding only the error text, written unguarded through
        /// WriteEvent.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_SRV_UPDATE_GENERAL(string Error)
        {
            return m_provider.WriteEvent(ref EVENT_ERR_SRV_UPDATE_GENERAL, Error);
        }

        /// <summary>
        /// Informational 0x3e8 (1000), the lowest task 2 id. KeyId is a uint, the same type
        /// EventWrite_EVENT_KEY_LOADED takes, so the same key id value can appear in both records.
        /// </summary>
        public static bool EventWrite_EVENT_GEN_KEYPAIR(string User, uint KeyId)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_Keygen(ref EVENT_GEN_KEYPAIR, User, KeyId);
        }

        /// <summary>
        /// Informational 0x3eb (1003) with forest, account and user. It has no error field;
        /// failures go to the ERR variant instead.
        /// </summary>
        public static bool EventWrite_EVENT_GET_MANAGED_ACCT_PWD(string Forest, string Account, string User)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_GET_MANAGED_ACCT_PWD(ref EVENT_GET_MANAGED_ACCT_PWD, Forest, Account, User);
        }

        /// <summary>
        /// Informational 0x3e9 (1001). Its four fields are the same, in the same order, as the
        /// first four of the failure form.
        /// </summary>
        public static bool EventWrite_EVENT_GET_PWD(string Forest, string Computer, bool IsDeleted, string User)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_GET_PWD(ref EVENT_GET_PWD, Forest, Computer, IsDeleted, User);
        }

        /// <summary>
        /// Task 1 informational 0x6a (106), recording only the key id, in contrast to key-pair
        /// generation, which is in task 2.
        /// </summary>
        public static bool EventWrite_EVENT_KEY_LOADED(uint KeyId)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_Key(ref EVENT_KEY_LOADED, KeyId);
        }

        /// <summary>
        /// Warning 0x837 (2103) in task 3. It shares TemplateTemplate_LIC_ADDON with the validated
        /// form at 0x7d3 (2003); both take the add-on name and then its type.
        /// </summary>
        public static bool EventWrite_EVENT_LIC_ADDON_NOT_VALIDATED(string AddOn, string Type)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_LIC_ADDON(ref EVENT_LIC_ADDON_NOT_VALIDATED, AddOn, Type);
        }

        /// <summary>
        /// Informational 0x7d3 (2003); this and the not-validated form differ only in descriptor
        /// and level.
        /// </summary>
        public static bool EventWrite_EVENT_LIC_ADDON_VALIDATED(string AddOn, string Type)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_LIC_ADDON(ref EVENT_LIC_ADDON_VALIDATED, AddOn, Type);
        }

        /// <summary>
        /// Warning 0x835 (2101). The DateTime goes through TemplateTemplate_FILETIME, the same
        /// template used by EVENT_LICENSE_EXPIRED at error level.
        /// </summary>
        public static bool EventWrite_EVENT_LICENSE_ALMOST_EXPIRED(DateTime Time)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_FILETIME(ref EVENT_LICENSE_ALMOST_EXPIRED, Time);
        }

        /// <summary>
        /// Informational 0x7d2 (2002): a domain name and then two uint counters, Seats before
        /// Users. Since both counters are uint, swapping them would compile unnoticed.
        /// </summary>
        public static bool EventWrite_EVENT_LICENSE_DOMAIN_DETAILS(string Domain, uint Seats, uint Users)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_LICENSE_DOMAIN_DETAILS(ref EVENT_LICENSE_DOMAIN_DETAILS, Domain, Seats, Users);
        }

        /// <summary>
        /// Error 0x89e (2206) with domain and error strings. EVENT_LICENSE_DOMAIN_GEN_ERR at 0x89f
        /// is the variant without a domain.
        /// </summary>
        public static bool EventWrite_EVENT_LICENSE_DOMAIN_ERROR(string Domain, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_DomainError(ref EVENT_LICENSE_DOMAIN_ERROR, Domain, Error);
        }

        /// <summary>
        /// Error 0x89f (2207), written unguarded with only the error text.
        /// </summary>
        public static bool EventWrite_EVENT_LICENSE_DOMAIN_GEN_ERR(string Error)
        {
            return m_provider.WriteEvent(ref EVENT_LICENSE_DOMAIN_GEN_ERR, Error);
        }

        /// <summary>
        /// Error 0x89a (2202); same template and payload as the almost-expired warning, different
        /// descriptor and level.
        /// </summary>
        public static bool EventWrite_EVENT_LICENSE_EXPIRED(DateTime Time)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_FILETIME(ref EVENT_LICENSE_EXPIRED, Time);
        }

        /// <summary>
        /// Warning 0x834 (2100), written unguarded. EVENT_LICENSE_NOT_FOUND (0x836) has the same
        /// single Path payload and the same level, so only the id tells them apart.
        /// </summary>
        public static bool EventWrite_EVENT_LICENSE_FILE_NOT_FOUND(string Path)
        {
            return m_provider.WriteEvent(ref EVENT_LICENSE_FILE_NOT_FOUND, Path);
        }

        /// <summary>
        /// Error 0x89d (2205): path and error, passed in that order to TemplateTemplate_PathError.
        /// </summary>
        public static bool EventWrite_EVENT_LICENSE_GENERAL_ERROR(string Path, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_PathError(ref EVENT_LICENSE_GENERAL_ERROR, Path, Error);
        }

        /// <summary>
        /// Warning 0x836 (2102), path only, written without an IsEnabled check.
        /// </summary>
        public static bool EventWrite_EVENT_LICENSE_NOT_FOUND(string Path)
        {
            return m_provider.WriteEvent(ref EVENT_LICENSE_NOT_FOUND, Path);
        }

        /// <summary>
        /// Error 0x899 (2201), the lowest task 3 error id. Only the path is recorded.
        /// </summary>
        public static bool EventWrite_EVENT_LICENSE_TAMPERED(string Path)
        {
            return m_provider.WriteEvent(ref EVENT_LICENSE_TAMPERED, Path);
        }

        /// <summary>
        /// Informational 0x7d0 (2000) with the largest payload in the class: the forest, two groups
        /// of three uint counters (seats, then managed accounts), and the expiration. All six
        /// counters share one type, so their order in this call must match the template's
        /// positions; a swap would compile and mislabel the values.
        /// </summary>
        public static bool EventWrite_EVENT_LICENSE_VALIDATED(string Forest, uint Seats, uint SeatsReal, uint SeatsLicenseUsage, uint ManagedAccounts, uint ManagedAccountsReal, uint ManagedAccountsLicenseUsage, DateTime Expiration)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_LICENSE_DETAILS(ref EVENT_LICENSE_VALIDATED, Forest, Seats, SeatsReal, SeatsLicenseUsage, ManagedAccounts, ManagedAccountsReal, ManagedAccountsLicenseUsage, Expiration);
        }

        /// <summary>
        /// Error 0x89c (2204): the licensed forest first and the current forest second. Both are
        /// strings, so reversing them compiles but swaps the meaning in the record.
        /// </summary>
        public static bool EventWrite_EVENT_LICENSE_WRONG_FOREST(string LicensedForest, string CurrentForest)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_LIC_WRONG_FOREST(ref EVENT_LICENSE_WRONG_FOREST, LicensedForest, CurrentForest);
        }

        /// <summary>
        /// Informational 0x7d4 (2004). It shares TemplateTemplate_LICENSE_FREE_DETAILS with the
        /// machine variant at 0x7d1 (2001); the three uint values go in the same order in both.
        /// </summary>
        public static bool EventWrite_EVENT_MA_LICENSE_FREEWARE(uint Seats, uint SeatsReal, uint LicenseUsage)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_LICENSE_FREE_DETAILS(ref EVENT_MA_LICENSE_FREEWARE, Seats, SeatsReal, LicenseUsage);
        }

        /// <summary>
        /// Error 0x8a0 (2208), the highest task 3 id. The machine variant is 0x89b (2203) and uses
        /// the same template. Licenses precedes LicensesNeeded.
        /// </summary>
        public static bool EventWrite_EVENT_MA_LICENSE_TOO_SMALL(uint Licenses, uint LicensesNeeded)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_LIC_TOO_SMALL(ref EVENT_MA_LICENSE_TOO_SMALL, Licenses, LicensesNeeded);
        }

        /// <summary>
        /// Informational 0xbb8 (3000), the first task 4 id, written unguarded with only the object
        /// name.
        /// </summary>
        public static bool EventWrite_EVENT_MA_PASSWORD_UPDATED(string Object)
        {
            return m_provider.WriteEvent(ref EVENT_MA_PASSWORD_UPDATED, Object);
        }

        /// <summary>
        /// Informational 0xbba (3002): the account name and how many passwords are kept, as a uint.
        /// </summary>
        public static bool EventWrite_EVENT_MA_PWD_HISTORY_UPDATED(string Account, uint PasswordsKept)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_MA_PWD_HISTORY(ref EVENT_MA_PWD_HISTORY_UPDATED, Account, PasswordsKept);
        }

        /// <summary>
        /// Informational 0x7d1 (2001); same payload order as the managed-account variant, Seats,
        /// SeatsReal, LicenseUsage.
        /// </summary>
        public static bool EventWrite_EVENT_MACHINE_LICENSE_FREEWARE(uint Seats, uint SeatsReal, uint LicenseUsage)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_LICENSE_FREE_DETAILS(ref EVENT_MACHINE_LICENSE_FREEWARE, Seats, SeatsReal, LicenseUsage);
        }

        /// <summary>
        /// Error 0x89b (2203), the machine counterpart of EventWrite_EVENT_MA_LICENSE_TOO_SMALL.
        /// </summary>
        public static bool EventWrite_EVENT_MACHINE_LICENSE_TOO_SMALL(uint Licenses, uint LicensesNeeded)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_LIC_TOO_SMALL(ref EVENT_MACHINE_LICENSE_TOO_SMALL, Licenses, LicensesNeeded);
        }

        /// <summary>
        /// Informational 0x452 (1106) in task 2, written unguarded with only the object string. No
        /// descriptor in this class sits 100 below it.
        /// </summary>
        public static bool EventWrite_EVENT_NOT_MEMBER_OF_MANDATORY_GROUP(string Object)
        {
            return m_provider.WriteEvent(ref EVENT_NOT_MEMBER_OF_MANDATORY_GROUP, Object);
        }

        /// <summary>
        /// Warning 0x131 (305), the only level 3 descriptor in task 1. It records forest, object
        /// and user, in that order.
        /// </summary>
        public static bool EventWrite_EVENT_POSS_PERM_MISCONFIG(string Forest, string Object, string User)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_POSS_PERM_MISCONFIG(ref EVENT_POSS_PERM_MISCONFIG, Forest, Object, User);
        }

        /// <summary>
        /// Informational 0x3ec (1004). Expiration is the only DateTime and comes after the three
        /// strings.
        /// </summary>
        public static bool EventWrite_EVENT_RESET_MANAGED_ACCT_PWD(string Forest, string Account, string User, DateTime Expiration)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_RESET_MANAGED_ACCT_PWD(ref EVENT_RESET_MANAGED_ACCT_PWD, Forest, Account, User, Expiration);
        }

        /// <summary>
        /// Informational 0x3ea (1002). It has the same parameter shape as the managed-account reset
        /// but its own template.
        /// </summary>
        public static bool EventWrite_EVENT_RESET_PWD(string Forest, string Computer, string User, DateTime Expiration)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_RESET_PWD(ref EVENT_RESET_PWD, Forest, Computer, User, Expiration);
        }

        /// <summary>
        /// This event has no payload, so TemplateEventDescriptor receives only the descriptor. Id
        /// 100 (given in decimal), task 1, informational.
        /// </summary>
        public static bool EventWrite_EVENT_SERVICE_STARTED()
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateEventDescriptor(ref EVENT_SERVICE_STARTED);
        }

        /// <summary>
        /// Id 0x65 (101), the stop counterpart of the service-start event, also without a payload.
        /// </summary>
        public static bool EventWrite_EVENT_SERVICE_STOPPED()
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateEventDescriptor(ref EVENT_SERVICE_STOPPED);
        }

        /// <summary>
        /// Informational in task 2. It shares TemplateTemplate_SupportedForest with the add and
        /// remove supported-forest events below, so all three have a forest-then-user layout.
        /// </summary>
        public static bool EventWrite_EVENT_SET_SUPPFOREST(string Forest, string User)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_SupportedForest(ref EVENT_SET_SUPPFOREST, Forest, User);
        }

        /// <summary>
        /// Informational 0x451 (1105) with four strings: user, primary SID, mapped SID,
        /// description. No descriptor in this class sits 100 below it.
        /// </summary>
        public static bool EventWrite_EVENT_SID_MAPPED(string User, string PrimarySid, string MappedSid, string Description)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_SID_MAPPED(ref EVENT_SID_MAPPED, User, PrimarySid, MappedSid, Description);
        }

        /// <summary>
        /// Informational 0x68 (104). The three ushort arguments, Port, Priority and Weight, share
        /// one type, as do none of the others, so their order here must match the template's. The
        /// widths match DNS SRV record fields: 16-bit port, priority and weight, 32-bit TTL.
        /// </summary>
        public static bool EventWrite_EVENT_SRV_RECORD_DETAILS(string Domain, string Host, ushort Port, ushort Priority, ushort Weight, uint Ttl)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_SRV_RECORD_DETAILS(ref EVENT_SRV_RECORD_DETAILS, Domain, Host, Port, Priority, Weight, Ttl);
        }

        /// <summary>
        /// Informational 0x67 (103), record text only, written unguarded through WriteEvent.
        /// </summary>
        public static bool EventWrite_EVENT_SRV_RECORD_REMOVED(string Record)
        {
            return m_provider.WriteEvent(ref EVENT_SRV_RECORD_REMOVED, Record);
        }

        /// <summary>
        /// Informational 0x66 (102), record text only; its failure form is 0xca (202).
        /// </summary>
        public static bool EventWrite_EVENT_SRV_RECORD_UPDATED(string Record)
        {
            return m_provider.WriteEvent(ref EVENT_SRV_RECORD_UPDATED, Record);
        }

        /// <summary>
        /// The management API's events. Each success event in task 2 has its failure event 100 ids
        /// higher, as EVENT_SET_SUPPFOREST (0x3ef) and EVENT_ERR_SET_SUPPFOREST (0x453) do; the
        /// second EVENT_ERR_SET_SUPPFOREST form also names the caller.
        /// </summary>
        public static bool EventWrite_EVENT_ADD_SUPPFOREST(string Forest, string User)
        {
            // Same template and parameter shape as EventWrite_EVENT_SET_SUPPFOREST; only the
            // descriptor, 0x3f0 (1008), differs.
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_SupportedForest(ref EVENT_ADD_SUPPFOREST, Forest, User);
        }

        /// <summary>
        /// Failure form 0x454 (1108) sends three strings through the generic
        /// TemplateTemplate_STRING_3, so argument order alone decides which slot each string fills.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_ADD_SUPPFOREST(string Forest, string User, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_3(ref EVENT_ERR_ADD_SUPPFOREST, Forest, User, Error);
        }

        /// <summary>
        /// Read of the supported-forest list, 0x3f1 (1009), written unguarded. Only the user is
        /// recorded.
        /// </summary>
        public static bool EventWrite_EVENT_GET_SUPPFORESTS(string User)
        {
            return m_provider.WriteEvent(ref EVENT_GET_SUPPFORESTS, User);
        }

        /// <summary>
        /// Failure 0x455 (1109), with the user and error text through the two-string template.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_GET_SUPPFORESTS(string User, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_2(ref EVENT_ERR_GET_SUPPFORESTS, User, Error);
        }

        /// <summary>
        /// Informational 0x3f2 (1010), again through TemplateTemplate_SupportedForest with forest
        /// then user.
        /// </summary>
        public static bool EventWrite_EVENT_REMOVE_SUPPFOREST(string Forest, string User)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_SupportedForest(ref EVENT_REMOVE_SUPPFOREST, Forest, User);
        }

        /// <summary>
        /// Failure 0x456 (1110): forest, user and error.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_REMOVE_SUPPFOREST(string Forest, string User, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_3(ref EVENT_ERR_REMOVE_SUPPFOREST, Forest, User, Error);
        }

        /// <summary>
        /// Three-string overload of the set-supported-forest failure. The two-string overload above
        /// writes the same descriptor without a user.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_SET_SUPPFOREST(string Forest, string User, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_3(ref EVENT_ERR_SET_SUPPFOREST, Forest, User, Error);
        }

        /// <summary>
        /// Order here is PrimarySid, MappedSid, User, while EventWrite_EVENT_SID_MAPPED puts User
        /// first. The same kind of value can therefore appear in different positions across these
        /// records. Id 0x3f3 (1011).
        /// </summary>
        public static bool EventWrite_EVENT_ADD_SIDMAPPING(string PrimarySid, string MappedSid, string User)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_3(ref EVENT_ADD_SIDMAPPING, PrimarySid, MappedSid, User);
        }

        /// <summary>
        /// Failure 0x457 (1111) appends Error as the fourth string after the three fields of the
        /// success form.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_ADD_SIDMAPPING(string PrimarySid, string MappedSid, string User, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_4(ref EVENT_ERR_ADD_SIDMAPPING, PrimarySid, MappedSid, User, Error);
        }

        /// <summary>
        /// Informational 0x3f4 (1012), written unguarded with only the user.
        /// </summary>
        public static bool EventWrite_EVENT_GET_SIDMAPPING(string User)
        {
            return m_provider.WriteEvent(ref EVENT_GET_SIDMAPPING, User);
        }

        /// <summary>
        /// Failure 0x458 (1112): user and error.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_GET_SIDMAPPING(string User, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_2(ref EVENT_ERR_GET_SIDMAPPING, User, Error);
        }

        /// <summary>
        /// Informational 0x3f5 (1013); same three-string order as the add form.
        /// </summary>
        public static bool EventWrite_EVENT_SET_SIDMAPPING(string PrimarySid, string MappedSid, string User)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_3(ref EVENT_SET_SIDMAPPING, PrimarySid, MappedSid, User);
        }

        /// <summary>
        /// Failure 0x459 (1113); four strings with Error last.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_SET_SIDMAPPING(string PrimarySid, string MappedSid, string User, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_4(ref EVENT_ERR_SET_SIDMAPPING, PrimarySid, MappedSid, User, Error);
        }

        /// <summary>
        /// Removal needs only the primary SID and the user, so this goes through STRING_2. Its
        /// failure form, 0x45a (1114), uses STRING_3.
        /// </summary>
        public static bool EventWrite_EVENT_REMOVE_SIDMAPPING(string PrimarySid, string User)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_2(ref EVENT_REMOVE_SIDMAPPING, PrimarySid, User);
        }

        /// <summary>
        /// Failure 0x45a (1114): primary SID, user, error.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_REMOVE_SIDMAPPING(string PrimarySid, string User, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_3(ref EVENT_ERR_REMOVE_SIDMAPPING, PrimarySid, User, Error);
        }

        /// <summary>
        /// Informational 0x3f7 (1015). Group and container events put the object first and the user
        /// second.
        /// </summary>
        public static bool EventWrite_EVENT_ADD_MANDATORYGROUP(string GroupSid, string User)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_2(ref EVENT_ADD_MANDATORYGROUP, GroupSid, User);
        }

        /// <summary>
        /// Failure 0x45b (1115): group SID, user, error.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_ADD_MANDATORYGROUP(string GroupSid, string User, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_3(ref EVENT_ERR_ADD_MANDATORYGROUP, GroupSid, User, Error);
        }

        /// <summary>
        /// Informational 0x3f8 (1016), same two-string order as the add form.
        /// </summary>
        public static bool EventWrite_EVENT_REMOVE_MANDATORYGROUP(string GroupSid, string User)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_2(ref EVENT_REMOVE_MANDATORYGROUP, GroupSid, User);
        }

        /// <summary>
        /// Failure 0x45c (1116).
        /// </summary>
        public static bool EventWrite_EVENT_ERR_REMOVE_MANDATORYGROUP(string GroupSid, string User, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_3(ref EVENT_ERR_REMOVE_MANDATORYGROUP, GroupSid, User, Error);
        }

        /// <summary>
        /// Informational 0x3f9 (1017): container, then user.
        /// </summary>
        public static bool EventWrite_EVENT_ADD_MANAGED_ACCOUNTS_CONTAINER(string Container, string User)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_2(ref EVENT_ADD_MANAGED_ACCOUNTS_CONTAINER, Container, User);
        }

        /// <summary>
        /// Failure 0x45d (1117), with Error appended as the third string.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_ADD_MANAGED_ACCOUNTS_CONTAINER(string Container, string User, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_3(ref EVENT_ERR_ADD_MANAGED_ACCOUNTS_CONTAINER, Container, User, Error);
        }

        /// <summary>
        /// Informational 0x3fa (1018).
        /// </summary>
        public static bool EventWrite_EVENT_SET_MANAGED_ACCOUNTS_CONTAINER(string Container, string User)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_2(ref EVENT_SET_MANAGED_ACCOUNTS_CONTAINER, Container, User);
        }

        /// <summary>
        /// Failure 0x45e (1118).
        /// </summary>
        public static bool EventWrite_EVENT_ERR_SET_MANAGED_ACCOUNTS_CONTAINER(string Container, string User, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_3(ref EVENT_ERR_SET_MANAGED_ACCOUNTS_CONTAINER, Container, User, Error);
        }

        /// <summary>
        /// Informational 0x3fb (1019).
        /// </summary>
        public static bool EventWrite_EVENT_REMOVE_MANAGED_ACCOUNTS_CONTAINER(string Container, string User)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_2(ref EVENT_REMOVE_MANAGED_ACCOUNTS_CONTAINER, Container, User);
        }

        /// <summary>
        /// Failure 0x45f (1119).
        /// </summary>
        public static bool EventWrite_EVENT_ERR_REMOVE_MANAGED_ACCOUNTS_CONTAINER(string Container, string User, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_3(ref EVENT_ERR_REMOVE_MANAGED_ACCOUNTS_CONTAINER, Container, User, Error);
        }

        /// <summary>
        /// Informational 0x3fc (1020). Here User comes before Path, the reverse of the
        /// object-then-user order of the group and container events.
        /// </summary>
        public static bool EventWrite_EVENT_UPDATE_LICENSE_FILE_PATH(string User, string Path)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_2(ref EVENT_UPDATE_LICENSE_FILE_PATH, User, Path);
        }

        /// <summary>
        /// Failure 0x460 (1120): user, path, error.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_UPDATE_LICENSE_FILE_PATH(string User, string Path, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_3(ref EVENT_ERR_UPDATE_LICENSE_FILE_PATH, User, Path, Error);
        }

        /// <summary>
        /// Autodiscover events also put User before Domain. Id 0x3fd (1021).
        /// </summary>
        public static bool EventWrite_EVENT_ADD_AUTODISCOVER_DOMAIN(string User, string Domain)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_2(ref EVENT_ADD_AUTODISCOVER_DOMAIN, User, Domain);
        }

        /// <summary>
        /// Failure 0x461 (1121): user, domain, error.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_ADD_AUTODISCOVER_DOMAIN(string User, string Domain, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_3(ref EVENT_ERR_ADD_AUTODISCOVER_DOMAIN, User, Domain, Error);
        }

        /// <summary>
        /// Informational 0x3fe (1022).
        /// </summary>
        public static bool EventWrite_EVENT_REMOVE_AUTODISCOVER_DOMAIN(string User, string Domain)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_2(ref EVENT_REMOVE_AUTODISCOVER_DOMAIN, User, Domain);
        }

        /// <summary>
        /// Failure 0x462 (1122).
        /// </summary>
        public static bool EventWrite_EVENT_ERR_REMOVE_AUTODISCOVER_DOMAIN(string User, string Domain, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_3(ref EVENT_ERR_REMOVE_AUTODISCOVER_DOMAIN, User, Domain, Error);
        }

        /// <summary>
        /// Informational 0x3ff (1023), written unguarded. Only the user is recorded, not the
        /// parameters changed.
        /// </summary>
        public static bool EventWrite_EVENT_UPDATE_DNS_PARAMS(string User)
        {
            return m_provider.WriteEvent(ref EVENT_UPDATE_DNS_PARAMS, User);
        }

        /// <summary>
        /// Failure 0x463 (1123): user and error.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_UPDATE_DNS_PARAMS(string User, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_2(ref EVENT_ERR_UPDATE_DNS_PARAMS, User, Error);
        }

        /// <summary>
        /// Informational 0x400 (1024): user, old role, new role. The failure form, 0x464 (1124),
        /// keeps only user and error, not the roles.
        /// </summary>
        public static bool EventWrite_EVENT_TRANSFER_PDS_ADMIN_ROLE(string User, string OldRole, string NewRole)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_3(ref EVENT_TRANSFER_PDS_ADMIN_ROLE, User, OldRole, NewRole);
        }

        /// <summary>
        /// Failure 0x464 (1124).
        /// </summary>
        public static bool EventWrite_EVENT_ERR_TRANSFER_PDS_ADMIN_ROLE(string User, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_2(ref EVENT_ERR_TRANSFER_PDS_ADMIN_ROLE, User, Error);
        }

        /// <summary>
        /// Informational 0x401 (1025), written unguarded with only the user.
        /// </summary>
        public static bool EventWrite_EVENT_UPDATE_ACCESS_CONTROL_PARAMS(string User)
        {
            return m_provider.WriteEvent(ref EVENT_UPDATE_ACCESS_CONTROL_PARAMS, User);
        }

        /// <summary>
        /// Failure 0x465 (1125).
        /// </summary>
        public static bool EventWrite_EVENT_ERR_UPDATE_ACCESS_CONTROL_PARAMS(string User, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_2(ref EVENT_ERR_UPDATE_ACCESS_CONTROL_PARAMS, User, Error);
        }

        /// <summary>
        /// Informational 0x402 (1026), the highest task 2 informational id, written unguarded.
        /// </summary>
        public static bool EventWrite_EVENT_UPDATE_MANAGED_ACCOUNT_PARAMS(string User)
        {
            return m_provider.WriteEvent(ref EVENT_UPDATE_MANAGED_ACCOUNT_PARAMS, User);
        }

        /// <summary>
        /// Failure 0x466 (1126), the highest task 2 id.
        /// </summary>
        public static bool EventWrite_EVENT_ERR_UPDATE_MANAGED_ACCOUNT_PARAMS(string User, string Error)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_STRING_2(ref EVENT_ERR_UPDATE_MANAGED_ACCOUNT_PARAMS, User, Error);
        }

        /// <summary>
        /// Debug messages use id 0x69 (105) at informational level 4, not a verbose level. They go
        /// through WriteEvent with no IsEnabled check, so every call hands the message to the
        /// provider.
        /// </summary>
        public static bool EventWrite_EVENT_GENERAL_DEBUG(string Message)
        {
            return m_provider.WriteEvent(ref EVENT_GENERAL_DEBUG, Message);
        }

        /// <summary>
        /// Constructor arguments in order: id, version 0, channel 0x10, level, opcode 0, task,
        /// keywords. Levels follow the standard ETW values: 2 error, 3 warning, 4 informational.
        /// The keywords value is long.MinValue, with only bit 63 set, and every descriptor here
        /// uses it. These are mutable statics because each call site passes them by ref; nothing in
        /// this class assigns to them after initialization.
        /// </summary>
        private static EventDescriptor EVENT_ERR_FOREST_LOAD = new EventDescriptor(0xd1, 0, 0x10, 2, 0, 1, -9223372036854775808L);
        /// <summary>
        /// Every failure descriptor in task 2 is level 3 warning, while task 1 and task 4 failures
        /// are level 2 error.
        /// </summary>
        private static EventDescriptor EVENT_ERR_GEN_KEYPAIR = new EventDescriptor(0x44c, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_GET_MANAGED_ACCT_PWD = new EventDescriptor(0x44f, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_GET_OBJECT_ACL = new EventDescriptor(0xd3, 0, 0x10, 2, 0, 1, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_GET_PWD = new EventDescriptor(0x44d, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_KEYSTORE_FIND = new EventDescriptor(0xcf, 0, 0x10, 2, 0, 1, -9223372036854775808L);
        /// <summary>
        /// 210 is given in decimal; it equals 0xd2, between the forest-load (0xd1) and ACL (0xd3)
        /// ids.
        /// </summary>
        private static EventDescriptor EVENT_ERR_LOCAL_FOREST_LOAD = new EventDescriptor(210, 0, 0x10, 2, 0, 1, -9223372036854775808L);
        /// <summary>
        /// Task 4 uses 3000-range informational ids and 3200-range error ids; 0xc80 is 3200.
        /// </summary>
        private static EventDescriptor EVENT_ERR_MA_PASSWORD_UPDATED = new EventDescriptor(0xc80, 0, 0x10, 2, 0, 4, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_MA_PWD_HISTORY_UPDATED = new EventDescriptor(0xc82, 0, 0x10, 2, 0, 4, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_MA_PWD_MGMT = new EventDescriptor(0xc81, 0, 0x10, 2, 0, 4, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_OPEN_SERVICE_LISTENER = new EventDescriptor(0xd4, 0, 0x10, 2, 0, 1, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_RESET_MANAGED_ACCT_PWD = new EventDescriptor(0x450, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_RESET_PWD = new EventDescriptor(0x44e, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        /// <summary>
        /// Shared by both EventWrite_EVENT_ERR_SET_SUPPFOREST overloads, so one id covers two
        /// payload shapes.
        /// </summary>
        private static EventDescriptor EVENT_ERR_SET_SUPPFOREST = new EventDescriptor(0x453, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_SRV_RECORD_REMOVE = new EventDescriptor(0xcb, 0, 0x10, 2, 0, 1, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_SRV_RECORD_UPDATE = new EventDescriptor(0xca, 0, 0x10, 2, 0, 1, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_SRV_UPDATE_GENERAL = new EventDescriptor(0xd0, 0, 0x10, 2, 0, 1, -9223372036854775808L);
        /// <summary>
        /// Informational events in task 2 use ids from 0x3e8 (1000) to 0x402 (1026). Their warning
        /// counterparts are 0x44c (1100) to 0x466 (1126). For example, get password is 0x3e9 for
        /// success and 0x44d for the warning.
        /// </summary>
        private static EventDescriptor EVENT_GEN_KEYPAIR = new EventDescriptor(0x3e8, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_GET_MANAGED_ACCT_PWD = new EventDescriptor(0x3eb, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_GET_PWD = new EventDescriptor(0x3e9, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        /// <summary>
        /// Key loading is in task 1 at 0x6a (106), unlike key-pair generation in task 2.
        /// </summary>
        private static EventDescriptor EVENT_KEY_LOADED = new EventDescriptor(0x6a, 0, 0x10, 4, 0, 1, -9223372036854775808L);
        /// <summary>
        /// Task 3 ids group by level: 0x7d0-0x7d4 (2000-2004) informational, 0x834-0x837
        /// (2100-2103) warning, 0x899-0x8a0 (2201-2208) error.
        /// </summary>
        private static EventDescriptor EVENT_LIC_ADDON_NOT_VALIDATED = new EventDescriptor(0x837, 0, 0x10, 3, 0, 3, -9223372036854775808L);
        private static EventDescriptor EVENT_LIC_ADDON_VALIDATED = new EventDescriptor(0x7d3, 0, 0x10, 4, 0, 3, -9223372036854775808L);
        private static EventDescriptor EVENT_LICENSE_ALMOST_EXPIRED = new EventDescriptor(0x835, 0, 0x10, 3, 0, 3, -9223372036854775808L);
        private static EventDescriptor EVENT_LICENSE_DOMAIN_DETAILS = new EventDescriptor(0x7d2, 0, 0x10, 4, 0, 3, -9223372036854775808L);
        private static EventDescriptor EVENT_LICENSE_DOMAIN_ERROR = new EventDescriptor(0x89e, 0, 0x10, 2, 0, 3, -9223372036854775808L);
        private static EventDescriptor EVENT_LICENSE_DOMAIN_GEN_ERR = new EventDescriptor(0x89f, 0, 0x10, 2, 0, 3, -9223372036854775808L);
        private static EventDescriptor EVENT_LICENSE_EXPIRED = new EventDescriptor(0x89a, 0, 0x10, 2, 0, 3, -9223372036854775808L);
        private static EventDescriptor EVENT_LICENSE_FILE_NOT_FOUND = new EventDescriptor(0x834, 0, 0x10, 3, 0, 3, -9223372036854775808L);
        private static EventDescriptor EVENT_LICENSE_GENERAL_ERROR = new EventDescriptor(0x89d, 0, 0x10, 2, 0, 3, -9223372036854775808L);
        private static EventDescriptor EVENT_LICENSE_NOT_FOUND = new EventDescriptor(0x836, 0, 0x10, 3, 0, 3, -9223372036854775808L);
        private static EventDescriptor EVENT_LICENSE_TAMPERED = new EventDescriptor(0x899, 0, 0x10, 2, 0, 3, -9223372036854775808L);
        private static EventDescriptor EVENT_LICENSE_VALIDATED = new EventDescriptor(0x7d0, 0, 0x10, 4, 0, 3, -9223372036854775808L);
        private static EventDescriptor EVENT_LICENSE_WRONG_FOREST = new EventDescriptor(0x89c, 0, 0x10, 2, 0, 3, -9223372036854775808L);
        private static EventDescriptor EVENT_MA_LICENSE_FREEWARE = new EventDescriptor(0x7d4, 0, 0x10, 4, 0, 3, -9223372036854775808L);
        private static EventDescriptor EVENT_MA_LICENSE_TOO_SMALL = new EventDescriptor(0x8a0, 0, 0x10, 2, 0, 3, -9223372036854775808L);
        private static EventDescriptor EVENT_MA_PASSWORD_UPDATED = new EventDescriptor(0xbb8, 0, 0x10, 4, 0, 4, -9223372036854775808L);
        private static EventDescriptor EVENT_MA_PWD_HISTORY_UPDATED = new EventDescriptor(0xbba, 0, 0x10, 4, 0, 4, -9223372036854775808L);
        private static EventDescriptor EVENT_MACHINE_LICENSE_FREEWARE = new EventDescriptor(0x7d1, 0, 0x10, 4, 0, 3, -9223372036854775808L);
        private static EventDescriptor EVENT_MACHINE_LICENSE_TOO_SMALL = new EventDescriptor(0x89b, 0, 0x10, 2, 0, 3, -9223372036854775808L);
        /// <summary>
        /// Level 4, like EVENT_SID_MAPPED at 0x451, although both ids fall in task 2's 1100 range.
        /// </summary>
        private static EventDescriptor EVENT_NOT_MEMBER_OF_MANDATORY_GROUP = new EventDescriptor(0x452, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        /// <summary>
        /// 0x131 is 305, the only level 3 descriptor in task 1.
        /// </summary>
        private static EventDescriptor EVENT_POSS_PERM_MISCONFIG = new EventDescriptor(0x131, 0, 0x10, 3, 0, 1, -9223372036854775808L);
        private static EventDescriptor EVENT_RESET_MANAGED_ACCT_PWD = new EventDescriptor(0x3ec, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_RESET_PWD = new EventDescriptor(0x3ea, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        /// <summary>
        /// 100 is 0x64. Task 1 informational ids run from 0x64 to 0x6a (100-106) without gaps.
        /// </summary>
        private static EventDescriptor EVENT_SERVICE_STARTED = new EventDescriptor(100, 0, 0x10, 4, 0, 1, -9223372036854775808L);
        private static EventDescriptor EVENT_SERVICE_STOPPED = new EventDescriptor(0x65, 0, 0x10, 4, 0, 1, -9223372036854775808L);
        private static EventDescriptor EVENT_SET_SUPPFOREST = new EventDescriptor(0x3ef, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_SID_MAPPED = new EventDescriptor(0x451, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_SRV_RECORD_DETAILS = new EventDescriptor(0x68, 0, 0x10, 4, 0, 1, -9223372036854775808L);
        private static EventDescriptor EVENT_SRV_RECORD_REMOVED = new EventDescriptor(0x67, 0, 0x10, 4, 0, 1, -9223372036854775808L);
        private static EventDescriptor EVENT_SRV_RECORD_UPDATED = new EventDescriptor(0x66, 0, 0x10, 4, 0, 1, -9223372036854775808L);
        /// <summary>
        /// Task 2 management ids continue upward from 0x3f0 to 0x402 (1008-1026), and each is
        /// followed in this list by its failure descriptor.
        /// </summary>
        private static EventDescriptor EVENT_ADD_SUPPFOREST = new EventDescriptor(0x3f0, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_ADD_SUPPFOREST = new EventDescriptor(0x454, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_GET_SUPPFORESTS = new EventDescriptor(0x3f1, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_GET_SUPPFORESTS = new EventDescriptor(0x455, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_REMOVE_SUPPFOREST = new EventDescriptor(0x3f2, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_REMOVE_SUPPFOREST = new EventDescriptor(0x456, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ADD_SIDMAPPING = new EventDescriptor(0x3f3, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_ADD_SIDMAPPING = new EventDescriptor(0x457, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_GET_SIDMAPPING = new EventDescriptor(0x3f4, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_GET_SIDMAPPING = new EventDescriptor(0x458, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_SET_SIDMAPPING = new EventDescriptor(0x3f5, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_SET_SIDMAPPING = new EventDescriptor(0x459, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_REMOVE_SIDMAPPING = new EventDescriptor(0x3f6, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_REMOVE_SIDMAPPING = new EventDescriptor(0x45a, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ADD_MANDATORYGROUP = new EventDescriptor(0x3f7, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_ADD_MANDATORYGROUP = new EventDescriptor(0x45b, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_REMOVE_MANDATORYGROUP = new EventDescriptor(0x3f8, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_REMOVE_MANDATORYGROUP = new EventDescriptor(0x45c, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ADD_MANAGED_ACCOUNTS_CONTAINER = new EventDescriptor(0x3f9, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_ADD_MANAGED_ACCOUNTS_CONTAINER = new EventDescriptor(0x45d, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_SET_MANAGED_ACCOUNTS_CONTAINER = new EventDescriptor(0x3fa, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_SET_MANAGED_ACCOUNTS_CONTAINER = new EventDescriptor(0x45e, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_REMOVE_MANAGED_ACCOUNTS_CONTAINER = new EventDescriptor(0x3fb, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_REMOVE_MANAGED_ACCOUNTS_CONTAINER = new EventDescriptor(0x45f, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_UPDATE_LICENSE_FILE_PATH = new EventDescriptor(0x3fc, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_UPDATE_LICENSE_FILE_PATH = new EventDescriptor(0x460, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ADD_AUTODISCOVER_DOMAIN = new EventDescriptor(0x3fd, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_ADD_AUTODISCOVER_DOMAIN = new EventDescriptor(0x461, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_REMOVE_AUTODISCOVER_DOMAIN = new EventDescriptor(0x3fe, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_REMOVE_AUTODISCOVER_DOMAIN = new EventDescriptor(0x462, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_UPDATE_DNS_PARAMS = new EventDescriptor(0x3ff, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_UPDATE_DNS_PARAMS = new EventDescriptor(0x463, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_TRANSFER_PDS_ADMIN_ROLE = new EventDescriptor(0x400, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_TRANSFER_PDS_ADMIN_ROLE = new EventDescriptor(0x464, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_UPDATE_ACCESS_CONTROL_PARAMS = new EventDescriptor(0x401, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_UPDATE_ACCESS_CONTROL_PARAMS = new EventDescriptor(0x465, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_UPDATE_MANAGED_ACCOUNT_PARAMS = new EventDescriptor(0x402, 0, 0x10, 4, 0, 2, -9223372036854775808L);
        private static EventDescriptor EVENT_ERR_UPDATE_MANAGED_ACCOUNT_PARAMS = new EventDescriptor(0x466, 0, 0x10, 3, 0, 2, -9223372036854775808L);
        /// <summary>
        /// Last descriptor. 0x69 (105) keeps debug messages in task 1 alongside the service and DNS
        /// events.
        /// </summary>
        private static EventDescriptor EVENT_GENERAL_DEBUG = new EventDescriptor(0x69, 0, 0x10, 4, 0, 1, -9223372036854775808L);
    }
}
