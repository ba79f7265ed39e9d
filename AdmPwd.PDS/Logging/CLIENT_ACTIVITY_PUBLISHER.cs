/*
 * Publishes client activity events through an Event Tracing for Windows provider that is
 * identified by a fixed GUID. The static constructor creates the shared provider. Three
 * descriptors share every field except the event id and the level, which is 4 (informational), 2
 * (error) or 3 (warning). Each writer method checks whether a session has enabled the provider,
 * then passes its descriptor and the four values to the ClientActivity template.
 */
using System;
using System.Diagnostics.Eventing;

namespace AdmPwd.PDS.Logging
{
    public static class CLIENT_ACTIVITY_PUBLISHER
    {
        /// <summary>
        /// Created once in the static constructor and shared by all three writer methods.
        /// </summary>
        internal static EventProviderVersionTwo m_provider;

        static CLIENT_ACTIVITY_PUBLISHER()
        {
            m_provider = new EventProviderVersionTwo(new Guid("813cbf1b-3664-450e-a757-eab680c97e54"));
        }

        private static EventDescriptor CLIENT_ACTIVITY_SUCCESS = new EventDescriptor(1000, 0, 16, 4, 0, 1, -9223372036854775808L);
        private static EventDescriptor CLIENT_ACTIVITY_ERR = new EventDescriptor(1001, 0, 16, 2, 0, 1, -9223372036854775808L);
        private static EventDescriptor CLIENT_ACTIVITY_WARN = new EventDescriptor(1002, 0, 16, 3, 0, 1, -9223372036854775808L);
        public static bool EventWrite_CLIENT_ACTIVITY_SUCCESS(string Computer, string IPAddress, string Operation, UInt32 StatusCode)
        {
            // Returns true when no session listens, so callers don't treat skipped logging as a
            // failed write.
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            // The descriptor is passed by ref because the template method takes it that way. This
            // is why the descriptors are fields and not constants.
            return m_provider.TemplateTemplate_ClientActivity(ref CLIENT_ACTIVITY_SUCCESS,
                Computer,
                IPAddress,
                Operation,
                StatusCode);
        }

        public static bool EventWrite_CLIENT_ACTIVITY_ERR(string Computer, string IPAddress, string Operation, UInt32 StatusCode)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_ClientActivity(ref CLIENT_ACTIVITY_ERR,
                Computer,
                IPAddress,
                Operation,
                StatusCode);
        }

        public static bool EventWrite_CLIENT_ACTIVITY_WARN(string Computer, string IPAddress, string Operation, UInt32 StatusCode)
        {
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            return m_provider.TemplateTemplate_ClientActivity(ref CLIENT_ACTIVITY_WARN,
                Computer,
                IPAddress,
                Operation,
                StatusCode);
        }
   }
}
