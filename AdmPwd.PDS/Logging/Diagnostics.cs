/*
 * Writes a debug event only when the VerboseLogging switch is on, and otherwise returns true as if
 * it had written one.
 */
namespace AdmPwd.PDS.Logging
{
    public static class Diagnostics
    {
        public static bool VerboseLogging;

        public static bool WriteDiagnosticMessage(string message)
        {
            if (VerboseLogging)
            {
                return EVENTLOG_PUBLISHER.EventWrite_EVENT_GENERAL_DEBUG(message);
            }
            return true;
        }
    }
}
