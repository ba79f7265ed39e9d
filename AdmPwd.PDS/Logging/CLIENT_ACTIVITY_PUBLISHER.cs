using System;
using System.Diagnostics.Eventing;

namespace AdmPwd.PDS.Logging
{
    /// <summary>
    /// Writes client activity events to the Windows event log through one provider shared by all
    /// threads.
    /// </summary>
    public static class CLIENT_ACTIVITY_PUBLISHER
    {
        internal static EventProviderVersionTwo m_provider;

        static CLIENT_ACTIVITY_PUBLISHER()
        {
            const string eventGuidString = "813cbf1b-3664-450e-a757-eab680c97e54";
            m_provider = new EventProviderVersionTwo(new Guid(eventGuidString));
        }

        /// <summary>
        /// The descriptor arguments are event id, version, channel, level, opcode, task and
        /// keywords. Levels 4, 2 and 3 are the standard ETW informational, error and warning
        /// levels. The keyword value is long.MinValue, which sets only the top bit.
        /// </summary>
        private static EventDescriptor CLIENT_ACTIVITY_SUCCESS = new EventDescriptor(System.Int32.Parse("1000"), System.Byte.Parse("0"), System.Byte.Parse("16"), System.Byte.Parse("4"), System.Byte.Parse("0"), System.Int32.Parse("1"), System.Int64.Parse("-9223372036854775808"));
        private static EventDescriptor CLIENT_ACTIVITY_ERR = new EventDescriptor(System.Int32.Parse("1001"), System.Byte.Parse("0"), System.Byte.Parse("16"), System.Byte.Parse("2"), System.Byte.Parse("0"), System.Int32.Parse("1"), System.Int64.Parse("-9223372036854775808"));
        private static EventDescriptor CLIENT_ACTIVITY_WARN = new EventDescriptor(System.Int32.Parse("1002"), System.Byte.Parse("0"), System.Byte.Parse("16"), System.Byte.Parse("3"), System.Byte.Parse("0"), System.Int32.Parse("1"), System.Int64.Parse("-9223372036854775808"));
        public static bool EventWrite_CLIENT_ACTIVITY_SUCCESS(string Computer, string IPAddress, string Operation, UInt32 StatusCode)
        {
            // When no session is listening, nothing is written and the method still returns true.
            // Callers therefore cannot tell a skipped event from one that was written.
            if (!m_provider.IsEnabled())
            {
                return true;
            }
            // Fields are passed in template order: computer, address, operation, status. Changing
            // the order would misplace the fields in the logged event.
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
