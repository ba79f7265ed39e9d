using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace AdmPwd.PDS
{
  /// <summary>
  /// Reads local computer names and adds or removes this service's SRV record in DNS.
  /// </summary>
  public class DNSApi
  {
    private enum QueryTypes
    {
      DNS_TYPE_A = 1,
      DNS_TYPE_MX = 15,
      DNS_TYPE_SRV = 33
    }

    private enum QueryOptions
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
      DNS_QUERY_WIRE_ONLY = 256
    }

    private static string prefix = "_admPwd._tcp.";

    private enum COMPUTER_NAME_FORMAT
    {
      ComputerNameNetBIOS,
      ComputerNameDnsHostname,
      ComputerNameDnsDomain,
      ComputerNameDnsFullyQualified,
      ComputerNamePhysicalNetBIOS,
      ComputerNamePhysicalDnsHostname,
      ComputerNamePhysicalDnsDomain,
      ComputerNamePhysicalDnsFullyQualified,
      ComputerNameMax
    };

    [DllImport("dnsapi", EntryPoint = "DnsAcquireContextHandle_W", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
    private static extern int DnsAcquireContextHandle(int CredentialFlags, IntPtr Credentials, ref IntPtr pContext);

    [DllImport("dnsapi", EntryPoint = "DnsReleaseContextHandle", SetLastError = true, ExactSpelling = true)]
    private static extern void DnsReleaseContextHandle(IntPtr hContext);

    [DllImport("dnsapi", EntryPoint = "DnsModifyRecordsInSet_W", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
    private static extern int DnsModifyRecordsInSet(IntPtr pAddRecords, IntPtr pDeleteRecords, QueryOptions options, IntPtr hContext, IntPtr pExtraList, IntPtr pReserved);

    [DllImport("Kernel32", EntryPoint = "GetComputerNameExW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
    private static extern int GetComputerNameEx(COMPUTER_NAME_FORMAT NameType, IntPtr buffer, out int bufferLength);

    /// <summary>
    /// Layouts must match the native DNS_RECORD header and SRV data field for field, since the
    /// record is copied to unmanaged memory as is.
    /// </summary>
    private struct DNSRecordHeader
    {
      public IntPtr pNext;
      public IntPtr pName;
      public UInt16 wType;
      public UInt16 wDataLength;
      public Int32 flags;
      public UInt32 dwTtl;
      public Int32 dwReserved;
    }

    private struct _SRVRECORD
    {
      public IntPtr pNameTarget;
      public UInt16 wPriority;
      public UInt16 wWeight;
      public UInt16 wPort;
      /// <summary>
      /// Padding keeps the SRV data aligned as in the native structure.
      /// </summary>
      public Int16 Pad;
    }

    private struct SRVRecord
    {
      public DNSRecordHeader hdr;
      public _SRVRECORD srv;
    }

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
    /// Provides computer name in requested format.
    /// The underlying implementation is based on GetComputerNameEx function from Win32.
    /// See https://msdn.microsoft.com/en-us/library/windows/desktop/ms724301(v=vs.85).aspx
    /// </summary>
    /// <param name="format">Requested computer name format</param>
    /// <returns>The name of the computer in requested <paramref name="format"/></returns>
    private static string GetComputerName(COMPUTER_NAME_FORMAT format)
    {
      int size = 0;
      IntPtr buffer = IntPtr.Zero;
      try
      {
        // Get size for the requested computer name format
        int ret = GetComputerNameEx(format, buffer, out size);
        // The first call passes a null buffer only to learn the size; a zero return with a nonzero
        // size is the expected outcome, so only a zero size is treated as failure.
        if (ret == 0 && size == 0)
        {
          throw new Win32Exception(Marshal.GetLastWin32Error());
        }

        // Allocate unmanaged memory and call GetComputerNameEx again
        buffer = Marshal.AllocHGlobal(size * 2);
        if (GetComputerNameEx(format, buffer, out size) == 0)
        {
          throw new Win32Exception(Marshal.GetLastWin32Error());
        }

        // Convert unmanaged memory into a String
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
    /// Register PDS address in DNS as _admPwd._tcp.&lt;domainName&gt; SRV record with desired TTL and SRV record attributes.
    /// The SRV record target is the fully qualified DNS name of this computer.
    /// The underlying implementation is based on DnsModifyRecordsInSet_W function from Win32.
    /// </summary>
    /// <param name="hostName">Host name where PDS is registered. It can be acquired using GetComputerDnsHostName method.</param>
    /// <param name="domainName">PDS Domain</param>
    /// <param name="port">Port which is used by PDS (SRV RDATA.Port field)</param>
    /// <param name="priority">Priority for the SRV record (SRV RDATA.Priority field).</param>
    /// <param name="weight">Weight for the SRV record (SRV RDATA.Weight field).</param>
    /// <param name="ttl">Cache TTL for the SRV record (SRV RR.TTL field).</param>
    /// <param name="unregister">Optional flag that indicates to remove the SRV record from DNS.</param>
    public static void RegisterAutodiscoverData(string hostName, string domainName, UInt16 port, UInt16 priority, UInt16 weight, UInt32 ttl, bool unregister = false)
    {
      string recordName = prefix + domainName;
      // The SRV target is always this machine's fully qualified name; the hostName argument is
      // only logged.
      string pdsDnsName = GetComputerDnsName();

      IntPtr pContext = new IntPtr();
      IntPtr pRecord = new IntPtr();

      SRVRecord record = new SRVRecord();
      try
      {
        if (!unregister)
        {
          Logging.EVENTLOG_PUBLISHER.EventWrite_EVENT_SRV_RECORD_DETAILS(domainName, hostName, port, priority, weight, ttl);
        }
        // Take a handle to the DNS resolver
        int retStatus = DnsAcquireContextHandle(1, IntPtr.Zero, ref pContext);
        if (retStatus != 0)
        {
          throw new Win32Exception(retStatus);
        }

        // Populate SRV record values
        record.hdr.pNext = IntPtr.Zero;
        record.hdr.pName = Marshal.StringToHGlobalAuto(recordName);
        record.hdr.wType = (ushort)QueryTypes.DNS_TYPE_SRV;
        // The data length covers only the SRV part, not the header.
        record.hdr.wDataLength = (ushort)Marshal.SizeOf(typeof(_SRVRECORD));
        record.hdr.flags = 0;
        record.hdr.dwTtl = ttl;
        record.hdr.dwReserved = 0;
        record.srv.pNameTarget = Marshal.StringToHGlobalAuto(pdsDnsName);
        record.srv.wPort = port;
        record.srv.wPriority = priority;
        record.srv.wWeight = weight;
        record.srv.Pad = 0;

        // Allocate unmanaged memory for the value
        pRecord = Marshal.AllocHGlobal(Marshal.SizeOf(record));

        // Copy the structure to the unmanaged memory
        Marshal.StructureToPtr(record, pRecord, false);

        // Add or remove PDS SRV record
        if (unregister)
        {
          // Only a delete list is passed, so the record is removed and nothing is added.
          retStatus = DnsModifyRecordsInSet(IntPtr.Zero, pRecord, QueryOptions.DNS_QUERY_STANDARD, pContext, IntPtr.Zero, IntPtr.Zero);
        }
        else
        {
          // Passing the same record as both add and delete replaces any existing record of this
          // name and type with the new data in one call.
          retStatus = DnsModifyRecordsInSet(pRecord, pRecord, QueryOptions.DNS_QUERY_STANDARD, pContext, IntPtr.Zero, IntPtr.Zero);
        }
        if (retStatus != 0)
        {
          throw new Win32Exception(retStatus);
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
        if (record.hdr.pName != IntPtr.Zero)
          Marshal.FreeHGlobal(record.hdr.pName);

        if (record.srv.pNameTarget != IntPtr.Zero)
          Marshal.FreeHGlobal(record.srv.pNameTarget);

        if (pRecord != IntPtr.Zero)
          Marshal.FreeHGlobal(pRecord);

        if (pContext != IntPtr.Zero)
          DnsReleaseContextHandle(pContext);
      }
    }
  }
}
