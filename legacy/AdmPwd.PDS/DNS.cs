/*
 * Reads this computer's DNS names through GetComputerNameEx, and publishes or removes an SRV
 * record under the _admPwd._tcp name of a domain that points at this computer.
 * RegisterAutodiscoverData builds a native DNS record in unmanaged memory from the local fully
 * qualified name and the given port, priority, weight and TTL. It then passes the record to the
 * DNS API under an acquired context and frees everything afterward. SvcEndpoint holds one such
 * endpoint and sorts by priority.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace AdmPwd.PDS
{
    /// <summary>
    /// Endpoints are ordered by Priority alone; Weight, Port and Host play no part, and any
    /// instance sorts after null.
    /// </summary>
    public class SvcEndpoint : IComparable<SvcEndpoint>
    {
        public string Host;
        public ushort Port;
        public ushort Priority;
        public ushort Weight;
        public uint TTL;

        public int CompareTo(SvcEndpoint other)
        {
            if (other == null)
            {
                return 1;
            }
            return Priority.CompareTo(other.Priority);
        }

        public SvcEndpoint(string host, ushort port, ushort priority, ushort weight, uint ttl)
        {
            Host = host;
            Port = port;
            Priority = priority;
            Weight = weight;
            TTL = ttl;
        }
    }

    public class DNSApi
    {
        /// <summary>
        /// Label placed before the domain name to form the SRV record name.
        /// </summary>
        private static string prefix = "_admPwd._tcp.";

        [DllImport("dnsapi", EntryPoint = "DnsAcquireContextHandle_W", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int DnsAcquireContextHandle(int CredentialFlags, IntPtr Credentials, ref IntPtr pContext);

        [DllImport("dnsapi", EntryPoint = "DnsReleaseContextHandle", ExactSpelling = true, SetLastError = true)]
        private static extern void DnsReleaseContextHandle(IntPtr hContext);

        [DllImport("dnsapi", EntryPoint = "DnsModifyRecordsInSet_W", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int DnsModifyRecordsInSet(IntPtr pAddRecords, IntPtr pDeleteRecords, QueryOptions options, IntPtr hContext, IntPtr pExtraList, IntPtr pReserved);

        [DllImport("Kernel32", EntryPoint = "GetComputerNameExW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int GetComputerNameEx(COMPUTER_NAME_FORMAT NameType, IntPtr buffer, out int bufferLength);

        public static string GetComputerDnsName()
        {
            return GetComputerName(COMPUTER_NAME_FORMAT.ComputerNameDnsFullyQualified);
        }

        public static string GetComputerDnsHostName()
        {
            return GetComputerName(COMPUTER_NAME_FORMAT.ComputerNamePhysicalDnsHostname);
        }

        public static string GetComputerDnsDomain()
        {
            return GetComputerName(COMPUTER_NAME_FORMAT.ComputerNameDnsDomain);
        }

        /// <summary>
        /// Uses two calls: the first, with no buffer, reports the needed length in characters, and
        /// a failure that also reports zero length is thrown as a Win32 error. The buffer is then
        /// sized at two bytes per UTF-16 character and filled by the second call.
        /// </summary>
        private static string GetComputerName(COMPUTER_NAME_FORMAT format)
        {
            int length = 0;
            IntPtr buffer = IntPtr.Zero;
            try
            {
                if (GetComputerNameEx(format, buffer, out length) == 0 && length == 0)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
                buffer = Marshal.AllocHGlobal(length * 2);
                if (GetComputerNameEx(format, buffer, out length) == 0)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
                // PtrToStringAuto reads up to the terminating null; the finally block frees the
                // buffer whether or not a call failed.
                return Marshal.PtrToStringAuto(buffer);
            }
            finally
            {
                if (buffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(buffer);
                }
            }
        }

        /// <summary>
        /// Adds the SRV record for the domain, or removes it when unregister is set; for domain d
        /// the record name is _admPwd._tcp.d. Failures inside the try are logged as update or
        /// remove errors and are not thrown again.
        /// </summary>
        public static void RegisterAutodiscoverData(string hostName, string domainName, ushort port, ushort priority, ushort weight, uint ttl, bool unregister = false)
        {
            string recordName = prefix + domainName;
            // This runs before the try, so a failure to resolve the local name reaches the caller
            // instead of the error log. The target is always this computer's fully qualified name;
            // hostName is used only in the log event.
            string targetName = GetComputerDnsName();
            IntPtr context = IntPtr.Zero;
            IntPtr recordPtr = IntPtr.Zero;
            SRVRecord record = default(SRVRecord);
            try
            {
                if (!unregister)
                {
                    Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_SRV_RECORD_DETAILS(domainName, hostName, port, priority, weight, ttl);
                }
                // A nonzero return is a Win32 error code, thrown here and then logged by the catch
                // below.
                int result = DnsAcquireContextHandle(1, IntPtr.Zero, ref context);
                if (result != 0)
                {
                    throw new Win32Exception(result);
                }
                record.hdr.pNext = IntPtr.Zero;
                // Both names are copied into unmanaged memory because the native record holds
                // pointers; the finally block frees them through these same fields.
                record.hdr.pName = Marshal.StringToHGlobalAuto(recordName);
                record.hdr.wType = (ushort)QueryTypes.DNS_TYPE_SRV;
                // The data length is the size of the SRV part alone, without the header.
                record.hdr.wDataLength = (ushort)Marshal.SizeOf<_SRVRECORD>(record.srv);
                record.hdr.flags = 0;
                record.hdr.dwTtl = ttl;
                record.hdr.dwReserved = 0;
                record.srv.pNameTarget = Marshal.StringToHGlobalAuto(targetName);
                record.srv.wPort = port;
                record.srv.wPriority = priority;
                record.srv.wWeight = weight;
                record.srv.Pad = 0;
                // The struct is copied into a newly allocated block, so StructureToPtr has no old
                // contents to release.
                recordPtr = Marshal.AllocHGlobal(Marshal.SizeOf<SRVRecord>(record));
                Marshal.StructureToPtr<SRVRecord>(record, recordPtr, false);
                // Removal passes the record only as the delete set; registration passes it as both
                // the add set and the delete set.
                if (unregister)
                {
                    result = DnsModifyRecordsInSet(IntPtr.Zero, recordPtr, QueryOptions.DNS_QUERY_STANDARD, context, IntPtr.Zero, IntPtr.Zero);
                }
                else
                {
                    result = DnsModifyRecordsInSet(recordPtr, recordPtr, QueryOptions.DNS_QUERY_STANDARD, context, IntPtr.Zero, IntPtr.Zero);
                }
                if (result != 0)
                {
                    throw new Win32Exception(result);
                }
                if (!unregister)
                {
                    Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_SRV_RECORD_UPDATED(recordName);
                }
                else
                {
                    Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_SRV_RECORD_REMOVED(recordName);
                }
            }
            catch (Exception ex)
            {
                if (!unregister)
                {
                    Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_SRV_RECORD_UPDATE(recordName, ex.Message);
                }
                else
                {
                    Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_ERR_SRV_RECORD_REMOVE(recordName, ex.Message);
                }
            }
            finally
            {
                // Each allocation is released only if it was made, so cleanup works no matter
                // which step threw.
                if (record.hdr.pName != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(record.hdr.pName);
                }
                if (record.srv.pNameTarget != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(record.srv.pNameTarget);
                }
                if (recordPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(recordPtr);
                }
                if (context != IntPtr.Zero)
                {
                    DnsReleaseContextHandle(context);
                }
            }
        }

        /// <summary>
        /// Every member is static; the constructor does nothing.
        /// </summary>
        public DNSApi()
        {
        }

        /// <summary>
        /// Formats passed to GetComputerNameEx; only the fully qualified, physical host name and
        /// domain formats are used here.
        /// </summary>
        private enum COMPUTER_NAME_FORMAT : int
        {
            ComputerNameNetBIOS = 0,
            ComputerNameDnsHostname = 1,
            ComputerNameDnsDomain = 2,
            ComputerNameDnsFullyQualified = 3,
            ComputerNamePhysicalNetBIOS = 4,
            ComputerNamePhysicalDnsHostname = 5,
            ComputerNamePhysicalDnsDomain = 6,
            ComputerNamePhysicalDnsFullyQualified = 7,
            ComputerNameMax = 8,
        }

        /// <summary>
        /// Leading fields of a native DNS record; their order and types set the unmanaged layout.
        /// </summary>
        private struct DNSRecordHeader
        {
            public IntPtr pNext;
            public IntPtr pName;
            public ushort wType;
            public ushort wDataLength;
            public int flags;
            public uint dwTtl;
            public int dwReserved;
        }

        /// <summary>
        /// Only DNS_QUERY_STANDARD is used here.
        /// </summary>
        private enum QueryOptions : int
        {
            DNS_QUERY_ACCEPT_TRUNCATED_RESPONSE = 1,
            DNS_QUERY_BYPASS_CACHE = 8,
            DNS_QUERY_DONT_RESET_TTL_VALUES = 1048576,
            DNS_QUERY_NO_HOSTS_FILE = 64,
            DNS_QUERY_NO_LOCAL_NAME = 32,
            DNS_QUERY_NO_NETBT = 128,
            DNS_QUERY_NO_RECURSION = 4,
            DNS_QUERY_NO_WIRE_QUERY = 16,
            DNS_QUERY_RESERVED = -16777216,
            DNS_QUERY_RETURN_MESSAGE = 512,
            DNS_QUERY_STANDARD = 0,
            DNS_QUERY_TREAT_AS_FQDN = 4096,
            DNS_QUERY_USE_TCP_ONLY = 2,
            DNS_QUERY_WIRE_ONLY = 256,
        }

        /// <summary>
        /// Only DNS_TYPE_SRV is used here.
        /// </summary>
        private enum QueryTypes : int
        {
            DNS_TYPE_A = 1,
            DNS_TYPE_MX = 15,
            DNS_TYPE_SRV = 33,
        }

        /// <summary>
        /// Header followed by SRV data, laid out as one native record for DnsModifyRecordsInSet.
        /// </summary>
        private struct SRVRecord
        {
            public DNSRecordHeader hdr;
            public _SRVRECORD srv;
        }

        /// <summary>
        /// SRV data: a pointer to the target name, then priority, weight and port; Pad is written
        /// as zero.
        /// </summary>
        private struct _SRVRECORD
        {
            public IntPtr pNameTarget;
            public ushort wPriority;
            public ushort wWeight;
            public ushort wPort;
            public short Pad;
        }
    }
}
