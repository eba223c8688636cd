using System;
using System.Diagnostics;
using System.IO;

namespace WPFHelpers
{
    /// <summary>
    /// CPU and memory use of the machine, sampled by the runtime's background worker.
    /// On Linux the figures come from /proc; elsewhere from the process and the GC.
    /// </summary>
    public static class PerformanceInfo
    {
        private static readonly object s_Lock = new object();
        private static long s_LastBusy, s_LastTotal;
        private static TimeSpan s_LastCpuTime;
        private static DateTime s_LastSampleTime;
        private static double s_CpuUsage;

        /// <summary>Takes the first sample; later calls of GetCpuUsage measure from it.</summary>
        public static void Initialize()
        {
            lock (s_Lock)
            {
                s_CpuUsage = 0;
                Sample(out s_LastBusy, out s_LastTotal);
                s_LastCpuTime = Process.GetCurrentProcess().TotalProcessorTime;
                s_LastSampleTime = DateTime.UtcNow;
            }
        }

        /// <summary>Percent of CPU used since the previous sample (0-100).</summary>
        public static double GetCpuUsage()
        {
            lock (s_Lock)
            {
                if (Sample(out long busy, out long total))
                {
                    if (total > s_LastTotal)
                    {
                        s_CpuUsage = 100.0 * (busy - s_LastBusy) / (total - s_LastTotal);
                    }
                    s_LastBusy = busy;
                    s_LastTotal = total;
                }
                else
                {
                    TimeSpan cpu = Process.GetCurrentProcess().TotalProcessorTime;
                    DateTime now = DateTime.UtcNow;
                    double elapsed = (now - s_LastSampleTime).TotalMilliseconds * Environment.ProcessorCount;
                    if (s_LastSampleTime != default(DateTime) && elapsed > 0)
                    {
                        s_CpuUsage = Math.Min(100.0, 100.0 * (cpu - s_LastCpuTime).TotalMilliseconds / elapsed);
                    }
                    s_LastCpuTime = cpu;
                    s_LastSampleTime = now;
                }
                return s_CpuUsage;
            }
        }

        /// <summary>Percent of the physical memory in use (0-100).</summary>
        public static double GetMemoryOccupiedPercent()
        {
            if (File.Exists("/proc/meminfo"))
            {
                long total = 0, available = -1;
                foreach (string line in File.ReadLines("/proc/meminfo"))
                {
                    if (line.StartsWith("MemTotal:"))
                        total = ParseKb(line);
                    else if (line.StartsWith("MemAvailable:"))
                        available = ParseKb(line);
                }
                if (total > 0 && available >= 0)
                    return 100.0 * (total - available) / total;
            }
            GCMemoryInfo info = GC.GetGCMemoryInfo();
            return info.TotalAvailableMemoryBytes > 0 ? 100.0 * info.MemoryLoadBytes / info.TotalAvailableMemoryBytes : 0;
        }

        // Busy and total jiffies of all CPUs from the first line of /proc/stat.
        private static bool Sample(out long busy, out long total)
        {
            busy = total = 0;
            if (!File.Exists("/proc/stat"))
                return false;
            string[] fields;
            using (var reader = new StreamReader("/proc/stat"))
                fields = reader.ReadLine()?.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (fields == null || fields.Length < 5 || fields[0] != "cpu")
                return false;
            long idle = 0;
            for (int i = 1; i < fields.Length && i <= 8; i++)
            {
                long value = long.Parse(fields[i]);
                total += value;
                if (i == 4 || i == 5) // idle, iowait
                    idle += value;
            }
            busy = total - idle;
            return true;
        }

        private static long ParseKb(string line)
        {
            string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            return parts.Length > 1 ? long.Parse(parts[1]) : 0;
        }
    }
}
