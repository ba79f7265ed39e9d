// Stand-in for System.Diagnostics.Eventing (Windows event tracing), which Mono does not have.
// Each written event becomes one line: time, event id, level and the event's fields, in the file
// named by ADMPWD_EVENT_LOG, else on stderr. Fields are UTF-16 strings or 2/4/8-byte integers (an
// 8-byte file time is shown as a date). Only the members the service calls are here.
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace System.Diagnostics.Eventing
{
    public struct EventDescriptor
    {
        public EventDescriptor(int id, byte version, byte channel, byte level, byte opcode, int task, long keywords)
        {
            EventId = id;
            Level = level;
            Keywords = keywords;
        }

        public int EventId { get; }
        public byte Level { get; }
        public long Keywords { get; }
    }

    public class EventProvider : IDisposable
    {
        private static readonly object writeLock = new object();

        public EventProvider(Guid providerGuid)
        {
        }

        public bool IsEnabled()
        {
            return true;
        }

        public bool IsEnabled(byte level, long keywords)
        {
            return true;
        }

        public bool WriteEvent(ref EventDescriptor eventDescriptor, string data)
        {
            return Write(eventDescriptor, data);
        }

        // userData points to dataCount blocks of 16 bytes: an 8-byte address and a 4-byte size.
        public bool WriteEvent(ref EventDescriptor eventDescriptor, int dataCount, IntPtr data)
        {
            string[] fields = new string[dataCount];
            for (int i = 0; i < dataCount; i++)
            {
                IntPtr block = data + i * 16;
                IntPtr address = new IntPtr(Marshal.ReadInt64(block));
                int size = Marshal.ReadInt32(block, 8);
                if (size == 2 && Marshal.ReadInt16(address) != 0)
                    fields[i] = ((ushort)Marshal.ReadInt16(address)).ToString();
                else if (size == 4)
                    fields[i] = Marshal.ReadInt32(address).ToString();
                else if (size == 8 && !IsText(address, 4))
                    fields[i] = Marshal.ReadInt64(address) > 100000000000000000L
                        ? DateTime.FromFileTime(Marshal.ReadInt64(address)).ToString("s") : Marshal.ReadInt64(address).ToString();
                else
                    fields[i] = Marshal.PtrToStringUni(address, Math.Max(size / 2 - 1, 0));
            }
            return Write(eventDescriptor, string.Join(" | ", fields));
        }

        // A 3-character string with its terminator is 8 bytes, like a number or a file time.
        private static bool IsText(IntPtr address, int units)
        {
            for (int i = 0; i < units - 1; i++)
                if (Marshal.ReadInt16(address, i * 2) < 0x20)
                    return false;
            return Marshal.ReadInt16(address, (units - 1) * 2) == 0;
        }

        private static bool Write(EventDescriptor eventDescriptor, string text)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss} event={1} level={2} {3}",
                DateTime.Now, eventDescriptor.EventId, eventDescriptor.Level, text);
            string file = Environment.GetEnvironmentVariable("ADMPWD_EVENT_LOG");
            lock (writeLock)
            {
                if (string.IsNullOrEmpty(file))
                    Console.Error.WriteLine(line);
                else
                    File.AppendAllText(file, line + Environment.NewLine, new UTF8Encoding(false));
            }
            return true;
        }

        public void Dispose()
        {
        }
    }
}
