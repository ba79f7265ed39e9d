/*
 * Finds password service endpoints by querying DNS SRV records named "_admPwd._tcp." plus the
 * machine's primary DNS domain through the native dnsapi. Each SRV record in the returned native
 * list becomes a PdsEndpoint, and the list is then sorted by priority. On request, the local
 * computer's own entry is moved to the front. The native record list is freed in a finally block.
 * The computer-name helpers call GetComputerNameEx twice, first to learn the size and then to fill
 * an unmanaged buffer.
 */
using AdmPwd.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace AdmPwd.PDSUtils
{
	internal class AutodiscoverClient
	{
		/// <summary>
		/// Label prepended to the domain name to form the SRV query name, e.g.
		/// "_admPwd._tcp.contoso.com".
		/// </summary>
		private static string prefix = "_admPwd._tcp.";
		private enum QueryOptions
		{
			DNS_QUERY_ACCEPT_TRUNCATED_RESPONSE = 1,
			DNS_QUERY_BYPASS_CACHE = 8,
			DNS_QUERY_DONT_RESET_TTL_VALUES = 0x100000,
			DNS_QUERY_NO_HOSTS_FILE = 0x40,
			DNS_QUERY_NO_LOCAL_NAME = 0x20,
			DNS_QUERY_NO_NETBT = 0x80,
			DNS_QUERY_NO_RECURSION = 4,
			DNS_QUERY_NO_WIRE_QUERY = 0x10,
			DNS_QUERY_RESERVED = -16777216,
			DNS_QUERY_RETURN_MESSAGE = 0x200,
			DNS_QUERY_STANDARD = 0,
			DNS_QUERY_TREAT_AS_FQDN = 0x1000,
			DNS_QUERY_USE_TCP_ONLY = 2,
			DNS_QUERY_WIRE_ONLY = 0x100
		}

		private enum QueryTypes
		{
			DNS_TYPE_A = 1,
			DNS_TYPE_MX = 15,
			DNS_TYPE_SRV = 33
		}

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
		}

		/// <summary>
		/// Managed copy of a native DNS_RECORD header followed by its SRV data; field order and
		/// sizes must match the native layout for Marshal.PtrToStructure to read correct values,
		/// and Pad keeps the trailing alignment.
		/// </summary>
		private struct SRVRecord
		{
			public IntPtr pNext;
			public string pName;
			public UInt16 wType;
			public UInt16 wDataLength;
			public Int32 flags;
			public UInt32 dwTtl;
			public Int32 dwReserved;
			public IntPtr pNameTarget;
			public UInt16 wPriority;
			public UInt16 wWeight;
			public UInt16 wPort;
			public Int16 Pad;
		};


		/// <summary>
		/// Returns 0 on success; aipServers of 0 means the default DNS servers are used, and the
		/// result chain is handed back through ppQueryResults.
		/// </summary>
		[DllImport("dnsapi", EntryPoint = "DnsQuery_W", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern Int32 DnsQuery(
			[MarshalAs(UnmanagedType.VBByRefStr)] ref String pszName,
			QueryTypes wType,
			QueryOptions options,
			/*IP4_ARRAY*/Int32 aipServers,
			/*DNS_RECORD*/ref IntPtr ppQueryResults,
			Int32 pReserved);

		[DllImport("dnsapi", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern void DnsRecordListFree(IntPtr pRecordList, int FreeType);

		[DllImport("Kernel32.dll", EntryPoint = "GetComputerNameExW", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
		private static extern int GetComputerNameEx(
			COMPUTER_NAME_FORMAT NameType,
			IntPtr buffer,
			out Int32 bufferLength
		);


		/// <summary>
		/// Throws AutodiscoverException when the SRV name does not exist and Win32Exception for
		/// other DNS errors; it returns an empty list if the answer holds no SRV records. Endpoints
		/// come back in ascending priority, and Weight plays no part in the order.
		/// </summary>
		public static List<PdsEndpoint> GetAutodiscoverData(Boolean PreferLocalPDS = false)
		{
			IntPtr QueryResultsSet = IntPtr.Zero;
			IntPtr pRecord = IntPtr.Zero;
			SRVRecord recordStruct;
			List<PdsEndpoint> pdsList = new List<PdsEndpoint>();
			String domainToSearch = IPGlobalProperties.GetIPGlobalProperties().DomainName;

			// construct "_admPwd._tcp.<DomainName>"
			try
			{
				// request DNS SRV records for the specified domain
				string pszName = AutodiscoverClient.prefix + domainToSearch;
				int queryStatus = DnsQuery(
					ref pszName,
					QueryTypes.DNS_TYPE_SRV,
					QueryOptions.DNS_QUERY_STANDARD,
					0,
					ref QueryResultsSet,
					0);

				// process query errors
				if (queryStatus != 0)
				{
					if (queryStatus == 9003)
					{
						// DNS_ERROR_RCODE_NAME_ERROR - record not found
						throw new AutodiscoverException(String.Format("SRVRecord {0} not found", pszName));
					}
					else
					{
						// other errors
						throw new Win32Exception(queryStatus);
					}
				}

				// The answer is a singly linked chain through pNext and may hold non-SRV records,
				// which the wType check skips.
				pRecord = QueryResultsSet;
				// parse returned records 
				while (!pRecord.Equals(IntPtr.Zero))
				{
					recordStruct = (SRVRecord)Marshal.PtrToStructure(pRecord, typeof(SRVRecord));

					if (recordStruct.wType == (UInt16)QueryTypes.DNS_TYPE_SRV)
					{
						// SRVRecord
						var ep = new PdsEndpoint(
							Marshal.PtrToStringAuto(recordStruct.pNameTarget),
							recordStruct.wPort,
							recordStruct.wPriority,
							recordStruct.wWeight,
							recordStruct.dwTtl);
						pdsList.Add(ep);
					}
					pRecord = recordStruct.pNext;
				}
			}
			finally
			{
				// Runs on both success and failure, so the native record list is released even
				// when an exception is thrown. Free type 1 (DnsFreeRecordList) frees every record
				// of the chain and its strings.
				DnsRecordListFree(QueryResultsSet, 1);
			}

			// Sorts through PdsEndpoint.CompareTo, which compares Priority only; List.Sort is
			// unstable, so endpoints with equal priority may come out in any order.
			pdsList.Sort();
			if (PreferLocalPDS)
			{
				var computerFQDN = AutodiscoverClient.GetComputerDnsName();

				// Locate localhost
				int idx = pdsList.FindIndex(
					x => String.Compare(x.Host, computerFQDN, StringComparison.CurrentCultureIgnoreCase) == 0
					);
				// idx 0 is already first and -1 means not found, so only later positions move:
				// [a(p0), local(p10), b(p20)] gives idx 1 and becomes [local, a, b].
				if (idx > 0)
				{
					PdsEndpoint localEndpoint = pdsList[idx];
					pdsList.RemoveAt(idx);
					pdsList.Insert(0, localEndpoint);
				}

			}
			return pdsList;
		}

		// https://msdn.microsoft.com/en-us/library/windows/desktop/ms724951(v=vs.85).aspx
		public static string GetComputerDnsName()
		{
			// Fully qualified name, the form compared against SRV target hosts in
			// GetAutodiscoverData.
			return AutodiscoverClient.GetComputerName(COMPUTER_NAME_FORMAT.ComputerNameDnsFullyQualified);
		}
		public static string GetComputerDnsHostName()
		{
			return AutodiscoverClient.GetComputerName(COMPUTER_NAME_FORMAT.ComputerNamePhysicalDnsHostname);
		}
		public static string GetComputerDnsDomain()
		{
			return AutodiscoverClient.GetComputerName(COMPUTER_NAME_FORMAT.ComputerNameDnsDomain);
		}
		// https://msdn.microsoft.com/en-us/library/windows/desktop/ms724951(v=vs.85).aspx
		private static string GetComputerName(COMPUTER_NAME_FORMAT format)
		{
			// The first call, with a null buffer, fails but sets sz to the needed length in
			// characters including the terminator; only a failure that leaves sz at 0 is treated
			// as an error. The buffer is sz * 2 bytes because the W entry point writes UTF-16.
			int sz = 0;
			IntPtr pcn = IntPtr.Zero;
			try
			{
				// Get size
				int ok = GetComputerNameEx(format, pcn, out sz);
				if ((ok == 0) && (sz == 0))
				{
					throw new Win32Exception(Marshal.GetLastWin32Error());
				}

				// allocate buffer
				pcn = Marshal.AllocHGlobal(sz * 2);

				// Get value
				ok = GetComputerNameEx(format, pcn, out sz);
				if (ok == 0)
				{
					throw new Win32Exception(Marshal.GetLastWin32Error());
				}

				// Reads up to the null terminator written by the second call.
				return Marshal.PtrToStringAuto(pcn);
			}
			finally
			{
				// Frees the buffer on every path, including when the second call throws.
				if (pcn != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(pcn);
				}
			}
		}
	}
}
