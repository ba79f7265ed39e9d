using System;
using System.Diagnostics.Eventing;
using System.Runtime.InteropServices;

namespace AdmPwd.PDS.Logging
{
    // EVENTLOG_PUBLISHER
    //
    // Summary:
    //     Publisher class
    public static class EVENTLOG_PUBLISHER
    {

        #region Members

        /// <summary>
        /// provider object
        /// </summary>
        internal static EventProviderVersionTwo m_provider = new EventProviderVersionTwo(new Guid("{ca177359-0aac-4e25-b937-cfd4ec28fa24}"));

        /// <summary>
        /// EVENT_SERVICE_STARTED
        /// </summary>
        static private EventDescriptor EVENT_SERVICE_STARTED = new EventDescriptor(
             0x00000064,
             0x0,
             0x10,0x4,0x0,0x1,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_SERVICE_STOPPED
        /// </summary>
        static private EventDescriptor EVENT_SERVICE_STOPPED = new EventDescriptor(
             0x00000065,
             0x0,
             0x10,0x4,0x0,0x1,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_SRV_RECORD_UPDATED
        /// </summary>
        static private EventDescriptor EVENT_SRV_RECORD_UPDATED = new EventDescriptor(
             0x00000066,
             0x0,
             0x10,0x4,0x0,0x1,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_ERR_SRV_RECORD_UPDATE
        /// </summary>
        static private EventDescriptor EVENT_ERR_SRV_RECORD_UPDATE = new EventDescriptor(
             0x000000CA,
             0x0,
             0x10,0x2,0x0,0x1,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_SRV_RECORD_REMOVED
        /// </summary>
        static private EventDescriptor EVENT_SRV_RECORD_REMOVED = new EventDescriptor(
             0x00000067,
             0x0,
             0x10,0x4,0x0,0x1,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_ERR_SRV_RECORD_REMOVE
        /// </summary>
        static private EventDescriptor EVENT_ERR_SRV_RECORD_REMOVE = new EventDescriptor(
             0x000000cb,
             0x0,
             0x10,0x2,0x0,0x1,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_SRV_RECORD_DETAILS
        /// </summary>
        static private EventDescriptor EVENT_SRV_RECORD_DETAILS = new EventDescriptor(
             0x00000068,
             0x0,
             0x10,0x4,0x0,0x1,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_POSS_PERM_MISCONFIG
        /// </summary>
        static private EventDescriptor EVENT_POSS_PERM_MISCONFIG = new EventDescriptor(
             0x00000131,
             0x0,
             0x10,0x3,0x0,0x1,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_KEY_LOADED
        /// </summary>
        static private EventDescriptor EVENT_KEY_LOADED = new EventDescriptor(
             0x0000006A,
             0x0,
             0x10,0x4,0x0,0x1,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_ERR_KEYSTORE_FIND
        /// </summary>
        static private EventDescriptor EVENT_ERR_KEYSTORE_FIND = new EventDescriptor(
             0x000000CF,
             0x0,
             0x10,0x2,0x0,0x1,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_ERR_SRV_UPDATE_GENERAL
        /// </summary>
        static private EventDescriptor EVENT_ERR_SRV_UPDATE_GENERAL = new EventDescriptor(
             0x000000D0,
             0x0,
             0x10,0x2,0x0,0x1,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_GET_PWD
        /// </summary>
        static private EventDescriptor EVENT_GET_PWD = new EventDescriptor(
             0x000003E8,
             0x0,
             0x10,0x4,0x0,0x2,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_ERR_GET_PWD
        /// </summary>
        static private EventDescriptor EVENT_ERR_GET_PWD = new EventDescriptor(
             0x0000044C,
             0x0,
             0x10,0x3,0x0,0x2,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_RESET_PWD
        /// </summary>
        static private EventDescriptor EVENT_RESET_PWD = new EventDescriptor(
             0x000003E9,
             0x0,
             0x10,0x4,0x0,0x2,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_ERR_RESET_PWD
        /// </summary>
        static private EventDescriptor EVENT_ERR_RESET_PWD = new EventDescriptor(
             0x0000044D,
             0x0,
             0x10,0x3,0x0,0x2,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_GEN_KEYPAIR
        /// </summary>
        static private EventDescriptor EVENT_GEN_KEYPAIR = new EventDescriptor(
             0x000003EA,
             0x0,
             0x10,0x4,0x0,0x2,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_ERR_GEN_KEYPAIR
        /// </summary>
        static private EventDescriptor EVENT_ERR_GEN_KEYPAIR = new EventDescriptor(
             0x0000044e,
             0x0,
             0x10,0x3,0x0,0x2,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_LICENSE_FILE_NOT_FOUND
        /// </summary>
        static private EventDescriptor EVENT_LICENSE_FILE_NOT_FOUND = new EventDescriptor(
             0x00000834,
             0x0,
             0x10,0x3,0x0,0x3,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_LICENSE_ALMOST_EXPIRED
        /// </summary>
        static private EventDescriptor EVENT_LICENSE_ALMOST_EXPIRED = new EventDescriptor(
             0x00000835,
             0x0,
             0x10,0x3,0x0,0x3,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_LICENSE_NOT_FOUND
        /// </summary>
        static private EventDescriptor EVENT_LICENSE_NOT_FOUND = new EventDescriptor(
             0x00000836,
             0x0,
             0x10,0x3,0x0,0x3,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_LIC_ADDON_NOT_VALIDATED
        /// </summary>
        static private EventDescriptor EVENT_LIC_ADDON_NOT_VALIDATED = new EventDescriptor(
             0x00000837,
             0x0,
             0x10,0x3,0x0,0x3,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_LICENSE_VALIDATED
        /// </summary>
        static private EventDescriptor EVENT_LICENSE_VALIDATED = new EventDescriptor(
             0x000007d0,
             0x0,
             0x10,0x4,0x0,0x3,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_LICENSE_FREEWARE
        /// </summary>
        static private EventDescriptor EVENT_LICENSE_FREEWARE = new EventDescriptor(
             0x000007d1,
             0x0,
             0x10,0x4,0x0,0x3,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_LICENSE_DOMAIN_DETAILS
        /// </summary>
        static private EventDescriptor EVENT_LICENSE_DOMAIN_DETAILS = new EventDescriptor(
             0x000007d2,
             0x0,
             0x10,0x4,0x0,0x3,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_LIC_ADDON_VALIDATED
        /// </summary>
        static private EventDescriptor EVENT_LIC_ADDON_VALIDATED = new EventDescriptor(
             0x000007d3,
             0x0,
             0x10,0x4,0x0,0x3,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_LICENSE_TAMPERED
        /// </summary>
        static private EventDescriptor EVENT_LICENSE_TAMPERED = new EventDescriptor(
             0x00000899,
             0x0,
             0x10,0x2,0x0,0x3,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_LICENSE_EXPIRED
        /// </summary>
        static private EventDescriptor EVENT_LICENSE_EXPIRED = new EventDescriptor(
             0x0000089a,
             0x0,
             0x10,0x2,0x0,0x3,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_LICENSE_TOO_SMALL
        /// </summary>
        static private EventDescriptor EVENT_LICENSE_TOO_SMALL = new EventDescriptor(
             0x0000089b,
             0x0,
             0x10,0x2,0x0,0x3,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_LICENSE_WRONG_FOREST
        /// </summary>
        static private EventDescriptor EVENT_LICENSE_WRONG_FOREST = new EventDescriptor(
             0x0000089c,
             0x0,
             0x10,0x2,0x0,0x3,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_LICENSE_GENERAL_ERROR
        /// </summary>
        static private EventDescriptor EVENT_LICENSE_GENERAL_ERROR = new EventDescriptor(
             0x0000089d,
             0x0,
             0x10,0x2,0x0,0x3,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_LICENSE_DOMAIN_ERROR
        /// </summary>
        static private EventDescriptor EVENT_LICENSE_DOMAIN_ERROR = new EventDescriptor(
             0x0000089e,
             0x0,
             0x10,0x2,0x0,0x3,unchecked((long)0x8000000000000000)
            );

        /// <summary>
        /// EVENT_LICENSE_DOMAIN_GEN_ERR
        /// </summary>
        static private EventDescriptor EVENT_LICENSE_DOMAIN_GEN_ERR = new EventDescriptor(
             0x0000089f,
             0x0,
             0x10,0x2,0x0,0x3,unchecked((long)0x8000000000000000)
            );

        #endregion Members

        #region Static Methods

        #region Event Write methods

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <returns>value returned from corresponding `WriteEvent` call or true if event is disabled</returns>
        public static bool EventWrite_EVENT_SERVICE_STARTED()
        {
            // Skipping the write while no session listens keeps the call cheap, and returning true
            // lets callers treat an unheard event as a successful write.
            if (!m_provider.IsEnabled()) return true;

            // This event carries no payload, so the descriptor alone goes through the helper,
            // which also checks level and keywords before writing.
            return m_provider.TemplateEventDescriptor(ref EVENT_SERVICE_STARTED);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <returns>value returned from corresponding `WriteEvent` call or true if event is disabled</returns>
        public static bool EventWrite_EVENT_SERVICE_STOPPED()
        {
            // Same early exit as the start event: a provider with no listener reports success
            // rather than failure.
            if (!m_provider.IsEnabled()) return true;

            // No payload here either; the helper writes a descriptor-only event and returns true
            // when level or keyword filtering rejects it.
            return m_provider.TemplateEventDescriptor(ref EVENT_SERVICE_STOPPED);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_STRING">Prop_STRING</param>
        /// <returns>value returned from corresponding `WriteEvent` call</returns>
        public static bool EventWrite_EVENT_SRV_RECORD_UPDATED(string Prop_STRING) // template: Template_STRING_1

        {
            // The single string goes to the base-class string overload, which builds the one data
            // descriptor itself, so no template helper is needed for the one-string template.
            return m_provider.WriteEvent(ref EVENT_SRV_RECORD_UPDATED, Prop_STRING);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_STRING1">Prop_STRING1</param>
        /// <param name="Prop_STRING2">Prop_STRING2</param>
        /// <returns>value returned from corresponding `WriteEvent` call or true if event is disabled</returns>
        public static bool EventWrite_EVENT_ERR_SRV_RECORD_UPDATE(string Prop_STRING1, string Prop_STRING2) // template: Template_STRING_2

        {
            // Returning true when disabled means a caller checking the result only sees false for
            // a write that was attempted and failed.
            if (!m_provider.IsEnabled()) return true;

            // The argument order must match the two-string template declared for this event, or
            // the fields appear swapped in the event log.
            return m_provider.TemplateTemplate_STRING_2(ref EVENT_ERR_SRV_RECORD_UPDATE, Prop_STRING1, Prop_STRING2);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_STRING">Prop_STRING</param>
        /// <returns>value returned from corresponding `WriteEvent` call</returns>
        public static bool EventWrite_EVENT_SRV_RECORD_REMOVED(string Prop_STRING) // template: Template_STRING_1

        {
            // Like the other one-string events, this goes straight to the base-class string
            // overload without the local enabled check.
            return m_provider.WriteEvent(ref EVENT_SRV_RECORD_REMOVED, Prop_STRING);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_STRING1">Prop_STRING1</param>
        /// <param name="Prop_STRING2">Prop_STRING2</param>
        /// <returns>value returned from corresponding `WriteEvent` call or true if event is disabled</returns>
        public static bool EventWrite_EVENT_ERR_SRV_RECORD_REMOVE(string Prop_STRING1, string Prop_STRING2) // template: Template_STRING_2

        {
            // The early exit keeps the cost low when the provider is disabled and reports success
            // to the caller.
            if (!m_provider.IsEnabled()) return true;

            // The first and second strings fill the template fields in order, so keep their order
            // when changing callers.
            return m_provider.TemplateTemplate_STRING_2(ref EVENT_ERR_SRV_RECORD_REMOVE, Prop_STRING1, Prop_STRING2);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_Domain">Prop_Domain</param>
        /// <param name="Prop_Host">Prop_Host</param>
        /// <param name="Prop_Port">Prop_Port</param>
        /// <param name="Prop_Priority">Prop_Priority</param>
        /// <param name="Prop_Weight">Prop_Weight</param>
        /// <param name="Prop_Ttl">Prop_Ttl</param>
        /// <returns>value returned from corresponding `WriteEvent` call or true if event is disabled</returns>
        public static bool EventWrite_EVENT_SRV_RECORD_DETAILS(string Prop_Domain, string Prop_Host, UInt16 Prop_Port, UInt16 Prop_Priority, UInt16 Prop_Weight, UInt32 Prop_Ttl) // template: Template_SRV_RECORD_DETAILS

        {
            // This check avoids packing six values for an event no session will receive.
            if (!m_provider.IsEnabled()) return true;

            // Port, priority and weight are passed as 16-bit values and TTL as a 32-bit value.
            // Changing these widths would break the layout the template expects.
            return m_provider.TemplateTemplate_SRV_RECORD_DETAILS(ref EVENT_SRV_RECORD_DETAILS, Prop_Domain, Prop_Host, Prop_Port, Prop_Priority, Prop_Weight, Prop_Ttl);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_STRING1">Prop_STRING1</param>
        /// <param name="Prop_STRING2">Prop_STRING2</param>
        /// <param name="Prop_STRING3">Prop_STRING3</param>
        /// <returns>value returned from corresponding `WriteEvent` call or true if event is disabled</returns>
        public static bool EventWrite_EVENT_POSS_PERM_MISCONFIG(string Prop_STRING1, string Prop_STRING2, string Prop_STRING3) // template: Template_STRING_3

        {
            // A disabled provider makes this return true, so the result does not show whether a
            // misconfiguration was actually logged.
            if (!m_provider.IsEnabled()) return true;

            // The three strings fill the three-string template in order. Reordering them mislabels
            // the fields in the log.
            return m_provider.TemplateTemplate_STRING_3(ref EVENT_POSS_PERM_MISCONFIG, Prop_STRING1, Prop_STRING2, Prop_STRING3);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_INT1">Prop_INT1</param>
        /// <returns>value returned from corresponding `WriteEvent` call or true if event is disabled</returns>
        public static bool EventWrite_EVENT_KEY_LOADED(UInt32 Prop_INT1) // template: Template_INT_1

        {
            // This skips the write and reports success when nothing listens.
            if (!m_provider.IsEnabled()) return true;
            
            // The value is passed as a 32-bit unsigned integer to match the one-integer template.
            // A wider type would not fit that template.
            return m_provider.TemplateTemplate_INT_1(ref EVENT_KEY_LOADED, Prop_INT1);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_STRING">Prop_STRING</param>
        /// <returns>value returned from corresponding `WriteEvent` call</returns>
        public static bool EventWrite_EVENT_ERR_KEYSTORE_FIND(string Prop_STRING) // template: Template_STRING_1

        {
            // The keystore error text is written through the base-class string overload. The
            // returned bool is that overload's result, with no local enabled shortcut.
            return m_provider.WriteEvent(ref EVENT_ERR_KEYSTORE_FIND, Prop_STRING);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_STRING">Prop_STRING</param>
        /// <returns>value returned from corresponding `WriteEvent` call</returns>
        public static bool EventWrite_EVENT_ERR_SRV_UPDATE_GENERAL(string Prop_STRING) // template: Template_STRING_1

        {
            // This writes through the base-class single-string overload, the same path as the
            // other one-string events.
            return m_provider.WriteEvent(ref EVENT_ERR_SRV_UPDATE_GENERAL, Prop_STRING);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_Forest">Prop_Forest</param>
        /// <param name="Prop_Computer">Prop_Computer</param>
        /// <param name="Prop_IsDeleted">Prop_IsDeleted</param>
        /// <param name="Prop_User">Prop_User</param>
        /// <returns>value returned from corresponding `WriteEvent` call or true if event is disabled</returns>
        public static bool EventWrite_EVENT_GET_PWD(string Prop_Forest, string Prop_Computer, Boolean Prop_IsDeleted, string Prop_User) // template: Template_GET_PWD

        {
            // Password reads are logged only when a session is enabled. Otherwise the call reports
            // success without writing.
            if (!m_provider.IsEnabled()) return true;

            // The field order is forest, computer, deleted flag, then user. The boolean sits
            // between strings, so the template must keep that exact sequence.
            return m_provider.TemplateTemplate_GET_PWD(ref EVENT_GET_PWD, Prop_Forest, Prop_Computer, Prop_IsDeleted, Prop_User);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_Forest">Prop_Forest</param>
        /// <param name="Prop_Computer">Prop_Computer</param>
        /// <param name="Prop_IsDeleted">Prop_IsDeleted</param>
        /// <param name="Prop_User">Prop_User</param>
        /// <param name="Prop_Error">Prop_Error</param>
        /// <returns>value returned from corresponding `WriteEvent` call or true if event is disabled</returns>
        public static bool EventWrite_EVENT_ERR_GET_PWD(string Prop_Forest, string Prop_Computer, Boolean Prop_IsDeleted, string Prop_User, string Prop_Error) // template: Template_GET_PWD_ERR

        {
            // This has the same early exit as the successful-read event.
            if (!m_provider.IsEnabled()) return true;

            // This uses the read template's order with the error text appended last. Keep it
            // aligned with the error template rather than the plain read template.
            return m_provider.TemplateTemplate_GET_PWD_ERR(ref EVENT_ERR_GET_PWD, Prop_Forest, Prop_Computer, Prop_IsDeleted, Prop_User, Prop_Error);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_Forest">Prop_Forest</param>
        /// <param name="Prop_Computer">Prop_Computer</param>
        /// <param name="Prop_User">Prop_User</param>
        /// <param name="Prop_Expiration">Prop_Expiration</param>
        /// <returns>value returned from corresponding `WriteEvent` call or true if event is disabled</returns>
        public static bool EventWrite_EVENT_RESET_PWD(string Prop_Forest, string Prop_Computer, string Prop_User, DateTime Prop_Expiration) // template: Template_RESET_PWD

        {
            // When disabled, this returns true without formatting the expiration time.
            if (!m_provider.IsEnabled()) return true;

            // The expiration is passed as a DateTime and the reset template converts it for the
            // payload. The user comes before the expiration, unlike the read event where the user
            // is last.
            return m_provider.TemplateTemplate_RESET_PWD(ref EVENT_RESET_PWD, Prop_Forest, Prop_Computer, Prop_User, Prop_Expiration);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_STRING1">Prop_STRING1</param>
        /// <param name="Prop_STRING2">Prop_STRING2</param>
        /// <param name="Prop_STRING3">Prop_STRING3</param>
        /// <param name="Prop_STRING4">Prop_STRING4</param>
        /// <returns>value returned from corresponding `WriteEvent` call or true if event is disabled</returns>
        public static bool EventWrite_EVENT_ERR_RESET_PWD(string Prop_STRING1, string Prop_STRING2, string Prop_STRING3, string Prop_STRING4) // template: Template_STRING_4

        {
            // This skips the four-string write when no listener is present.
            if (!m_provider.IsEnabled()) return true;

            // All four values are passed as strings in a fixed order that matches the four-string
            // template.
            return m_provider.TemplateTemplate_STRING_4(ref EVENT_ERR_RESET_PWD, Prop_STRING1, Prop_STRING2, Prop_STRING3, Prop_STRING4);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_STRING">Prop_STRING</param>
        /// <param name="Prop_INT">Prop_INT</param>
        /// <returns>value returned from corresponding `WriteEvent` call or true if event is disabled</returns>
        public static bool EventWrite_EVENT_GEN_KEYPAIR(string Prop_STRING, UInt32 Prop_INT) // template: Template_INT_STRING_1

        {
            // This returns true without writing when the provider is disabled.
            if (!m_provider.IsEnabled()) return true;
            
            // The string is passed before the integer here, although the template name lists the
            // integer first. The helper's parameter order decides the layout.
            return m_provider.TemplateTemplate_INT_STRING_1(ref EVENT_GEN_KEYPAIR, Prop_STRING, Prop_INT);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_STRING1">Prop_STRING1</param>
        /// <param name="Prop_STRING2">Prop_STRING2</param>
        /// <returns>value returned from corresponding `WriteEvent` call or true if event is disabled</returns>
        public static bool EventWrite_EVENT_ERR_GEN_KEYPAIR(string Prop_STRING1, string Prop_STRING2) // template: Template_STRING_2

        {
            // Disabled providers short-circuit to success.
            if (!m_provider.IsEnabled()) return true;

            // This is the same two-string template as the other error events, with both strings
            // passed in order.
            return m_provider.TemplateTemplate_STRING_2(ref EVENT_ERR_GEN_KEYPAIR, Prop_STRING1, Prop_STRING2);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_STRING">Prop_STRING</param>
        /// <returns>value returned from corresponding `WriteEvent` call</returns>
        public static bool EventWrite_EVENT_LICENSE_FILE_NOT_FOUND(string Prop_STRING) // template: Template_STRING_1

        {
            // A missing license file is reported through the base-class string overload, with the
            // result passed back directly.
            return m_provider.WriteEvent(ref EVENT_LICENSE_FILE_NOT_FOUND, Prop_STRING);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_Time">Prop_Time</param>
        /// <returns>value returned from corresponding `WriteEvent` call or true if event is disabled</returns>
        public static bool EventWrite_EVENT_LICENSE_ALMOST_EXPIRED(DateTime Prop_Time) // template: Template_FILETIME

        {
            // This skips the timestamp conversion and the write when no session is listening.
            if (!m_provider.IsEnabled()) return true;

            // The time is passed as a DateTime for the file-time template, which stores it as a
            // single file-time field.
            return m_provider.TemplateTemplate_FILETIME(ref EVENT_LICENSE_ALMOST_EXPIRED, Prop_Time);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_STRING">Prop_STRING</param>
        /// <returns>value returned from corresponding `WriteEvent` call</returns>
        public static bool EventWrite_EVENT_LICENSE_NOT_FOUND(string Prop_STRING) // template: Template_STRING_1

        {
            // This uses the base-class single-string overload, like the other one-string license
            // events.
            return m_provider.WriteEvent(ref EVENT_LICENSE_NOT_FOUND, Prop_STRING);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_STRING1">Prop_STRING1</param>
        /// <param name="Prop_STRING2">Prop_STRING2</param>
        /// <returns>value returned from corresponding `WriteEvent` call or true if event is disabled</returns>
        public static bool EventWrite_EVENT_LIC_ADDON_NOT_VALIDATED(string Prop_STRING1, string Prop_STRING2) // template: Template_STRING_2

        {
            // This returns true when disabled, so the caller cannot tell whether the warning was
            // logged.
            if (!m_provider.IsEnabled()) return true;

            // Two strings fill the two-string template in order.
            return m_provider.TemplateTemplate_STRING_2(ref EVENT_LIC_ADDON_NOT_VALIDATED, Prop_STRING1, Prop_STRING2);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_Forest">Prop_Forest</param>
        /// <param name="Prop_Seats">Prop_Seats</param>
        /// <param name="Prop_SeatsReal">Prop_SeatsReal</param>
        /// <param name="Prop_LicenseUsage">Prop_LicenseUsage</param>
        /// <param name="Prop_Expiration">Prop_Expiration</param>
        /// <returns>value returned from corresponding `WriteEvent` call or true if event is disabled</returns>
        public static bool EventWrite_EVENT_LICENSE_VALIDATED(string Prop_Forest, UInt32 Prop_Seats, UInt32 Prop_SeatsReal, UInt32 Prop_LicenseUsage, DateTime Prop_Expiration) // template: Template_LICENSE_DETAILS

        {
            // This avoids packing five fields when no listener is present.
            if (!m_provider.IsEnabled()) return true;

            // Seats, real seats and usage are 32-bit unsigned values followed by the expiration.
            // Their order must match the license-details template.
            return m_provider.TemplateTemplate_LICENSE_DETAILS(ref EVENT_LICENSE_VALIDATED, Prop_Forest, Prop_Seats, Prop_SeatsReal, Prop_LicenseUsage, Prop_Expiration);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_Seats">Prop_Seats</param>
        /// <param name="Prop_SeatsReal">Prop_SeatsReal</param>
        /// <param name="Prop_LicenseUsage">Prop_LicenseUsage</param>
        /// <returns>value returned from corresponding `WriteEvent` call or true if event is disabled</returns>
        public static bool EventWrite_EVENT_LICENSE_FREEWARE(UInt32 Prop_Seats, UInt32 Prop_SeatsReal, UInt32 Prop_LicenseUsage) // template: Template_LICENSE_FREE_DETAILS

        {
            // This has the same disabled shortcut as the other license detail events.
            if (!m_provider.IsEnabled()) return true;

            // This carries the same three counters as the validated event, but without forest or
            // expiration. That is why it uses a separate template.
            return m_provider.TemplateTemplate_LICENSE_FREE_DETAILS(ref EVENT_LICENSE_FREEWARE, Prop_Seats, Prop_SeatsReal, Prop_LicenseUsage);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_Domain">Prop_Domain</param>
        /// <param name="Prop_Seats">Prop_Seats</param>
        /// <returns>value returned from corresponding `WriteEvent` call or true if event is disabled</returns>
        public static bool EventWrite_EVENT_LICENSE_DOMAIN_DETAILS(string Prop_Domain, UInt32 Prop_Seats) // template: Template_LICENSE_DOMAIN_DETAILS

        {
            // This returns true without writing when the provider is disabled.
            if (!m_provider.IsEnabled()) return true;

            // The domain string comes before the 32-bit seat count, as the domain-details template
            // expects.
            return m_provider.TemplateTemplate_LICENSE_DOMAIN_DETAILS(ref EVENT_LICENSE_DOMAIN_DETAILS, Prop_Domain, Prop_Seats);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_STRING1">Prop_STRING1</param>
        /// <param name="Prop_STRING2">Prop_STRING2</param>
        /// <returns>value returned from corresponding `WriteEvent` call or true if event is disabled</returns>
        public static bool EventWrite_EVENT_LIC_ADDON_VALIDATED(string Prop_STRING1, string Prop_STRING2) // template: Template_STRING_2

        {
            // This skips the write and reports success when nothing listens.
            if (!m_provider.IsEnabled()) return true;

            // This uses the two-string template in the same order as the addon not-validated
            // event.
            return m_provider.TemplateTemplate_STRING_2(ref EVENT_LIC_ADDON_VALIDATED, Prop_STRING1, Prop_STRING2);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_STRING">Prop_STRING</param>
        /// <returns>value returned from corresponding `WriteEvent` call</returns>
        public static bool EventWrite_EVENT_LICENSE_TAMPERED(string Prop_STRING) // template: Template_STRING_1

        {
            // A tampered license is reported through the base-class string overload and returns
            // its result directly.
            return m_provider.WriteEvent(ref EVENT_LICENSE_TAMPERED, Prop_STRING);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_Time">Prop_Time</param>
        /// <returns>value returned from corresponding `WriteEvent` call or true if event is disabled</returns>
        public static bool EventWrite_EVENT_LICENSE_EXPIRED(DateTime Prop_Time) // template: Template_FILETIME

        {
            // The early exit means the timestamp is not processed when disabled.
            if (!m_provider.IsEnabled()) return true;

            // This shares the file-time template with the almost-expired event, so both carry one
            // timestamp field.
            return m_provider.TemplateTemplate_FILETIME(ref EVENT_LICENSE_EXPIRED, Prop_Time);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_INT_1">Prop_INT_1</param>
        /// <param name="Prop_INT_2">Prop_INT_2</param>
        /// <returns>value returned from corresponding `WriteEvent` call or true if event is disabled</returns>
        public static bool EventWrite_EVENT_LICENSE_TOO_SMALL(UInt32 Prop_INT_1, UInt32 Prop_INT_2) // template: Template_INT_2

        {
            // This returns true without writing when the provider is disabled.
            if (!m_provider.IsEnabled()) return true;

            // Two 32-bit unsigned values are passed in order to the two-integer template.
            return m_provider.TemplateTemplate_INT_2(ref EVENT_LICENSE_TOO_SMALL, Prop_INT_1, Prop_INT_2);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_STRING1">Prop_STRING1</param>
        /// <param name="Prop_STRING2">Prop_STRING2</param>
        /// <returns>value returned from corresponding `WriteEvent` call or true if event is disabled</returns>
        public static bool EventWrite_EVENT_LICENSE_WRONG_FOREST(string Prop_STRING1, string Prop_STRING2) // template: Template_STRING_2

        {
            // This has the same disabled shortcut as the other two-string license events.
            if (!m_provider.IsEnabled()) return true;

            // Both strings are written in the order given, using the two-string template.
            return m_provider.TemplateTemplate_STRING_2(ref EVENT_LICENSE_WRONG_FOREST, Prop_STRING1, Prop_STRING2);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_STRING1">Prop_STRING1</param>
        /// <param name="Prop_STRING2">Prop_STRING2</param>
        /// <returns>value returned from corresponding `WriteEvent` call or true if event is disabled</returns>
        public static bool EventWrite_EVENT_LICENSE_GENERAL_ERROR(string Prop_STRING1, string Prop_STRING2) // template: Template_STRING_2

        {
            // This returns true without writing when no session is enabled.
            if (!m_provider.IsEnabled()) return true;

            // The two strings fill the two-string template in order.
            return m_provider.TemplateTemplate_STRING_2(ref EVENT_LICENSE_GENERAL_ERROR, Prop_STRING1, Prop_STRING2);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_STRING1">Prop_STRING1</param>
        /// <param name="Prop_STRING2">Prop_STRING2</param>
        /// <returns>value returned from corresponding `WriteEvent` call or true if event is disabled</returns>
        public static bool EventWrite_EVENT_LICENSE_DOMAIN_ERROR(string Prop_STRING1, string Prop_STRING2) // template: Template_STRING_2

        {
            // Disabled providers short-circuit to success here.
            if (!m_provider.IsEnabled()) return true;

            // This uses the same two-string template as the wrong-forest and general-error events.
            return m_provider.TemplateTemplate_STRING_2(ref EVENT_LICENSE_DOMAIN_ERROR, Prop_STRING1, Prop_STRING2);
        }

        /// <summary>
        /// Event Writter
        /// </summary>
        /// <param name="Prop_STRING">Prop_STRING</param>
        /// <returns>value returned from corresponding `WriteEvent` call</returns>
        public static bool EventWrite_EVENT_LICENSE_DOMAIN_GEN_ERR(string Prop_STRING) // template: Template_STRING_1

        {
            // The single string goes through the base-class string overload, with no local enabled
            // check.
            return m_provider.WriteEvent(ref EVENT_LICENSE_DOMAIN_GEN_ERR, Prop_STRING);
        }

        #endregion Event Write methods

        #endregion Static Methods
    }


    // EventProviderVersionTwo
    //
    // Summary:
    //     Event provider used by the publisher.
    internal partial class EventProviderVersionTwo : EventProvider
    {

        #region Constructors

        // EventProviderVersionTwo
        //
        // Parameters:
        //   id: provider id
        internal EventProviderVersionTwo(Guid id)
            : base(id)
        {
        }

        #endregion Constructors

        #region Nested Types

        // EventData
        //
        // Summary:
        //     Used for the input struct.
        [StructLayout(LayoutKind.Explicit, Size = 16)]
        private struct EventData
        {

            #region Members

            // Summary:
            //     This is either a pointer or a value type (i.e. an enum) if the data descriptor
            //     is less than or equal 64-bits in size.
            [FieldOffset(0)]
            internal UInt64 DataPointer;
            /// <summary>
            /// The 64-bit pointer field occupies bytes 0 to 7, so the size always starts at offset
            /// 8 in both 32-bit and 64-bit processes. This matches the native ETW data-descriptor
            /// layout.
            /// </summary>
            [FieldOffset(8)]
            internal UInt32 Size;
            /// <summary>
            /// Bytes 12 to 15 pad the struct to the declared 16 bytes that the native descriptor
            /// array expects for each element.
            /// </summary>
            [FieldOffset(12)]
            internal Int32 Reserved;

            #endregion Members
        }

        #endregion Nested Types

        #region Methods

        // ProviderTemplate
        //
        // Summary:
        //     Used by event factory templates.
        //
        // Returns:
        //     Status
        //
        // Parameters:
        //   eventDescriptor:
        internal bool TemplateEventDescriptor(ref EventDescriptor eventDescriptor)
        {
            // Checking the descriptor's own level and keywords filters out sessions enabled only
            // for other levels or keywords, not just a provider that is off entirely.
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords))
                return this.WriteEvent(ref eventDescriptor, 0, IntPtr.Zero);

            // A filtered-out event counts as success, which matches the publisher methods that
            // return true when disabled.
            return true;
        }

        #endregion Methods
    }
}
