// Replacement for WMI's System.Management on this machine (stubs/Management): Mono's throws
// NotImplementedException. It answers "select * from win32_process" from /proc, with the
// properties RemoteExplorer reads, GetOwner, and ManagementDateTimeConverter.ToDateTime.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ManagementBaseObject
    {
        internal Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object this[string propertyName]
        {
            get
            {
                object o;
                if (!properties.TryGetValue(propertyName, out o))
                    throw new ManagementException("Not found");
                return o;
            }
        }
    }

    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message) { }
    }

    public class ManagementObject : ManagementBaseObject
    {
        readonly string procfolder;
        readonly string uid;

        internal ManagementObject(string procfolder)
        {
            this.procfolder = procfolder;
            string stat = File.ReadAllText(Path.Combine(procfolder, "stat"));
            // the name stands in parentheses and may hold spaces; the fields follow the last ')'
            int close = stat.LastIndexOf(')');
            string[] f = stat.Substring(close + 2).Split(' ');
            long tickspersecond = 100;
            properties["ProcessID"] = uint.Parse(Path.GetFileName(procfolder));
            properties["Caption"] = stat.Substring(stat.IndexOf('(') + 1, close - stat.IndexOf('(') - 1);
            string cmdline = File.ReadAllText(Path.Combine(procfolder, "cmdline")).Replace('\0', ' ').Trim();
            properties["CommandLine"] = cmdline == "" ? null : cmdline;
            properties["PageFileUsage"] = (uint)status("VmRSS");
            properties["UserModeTime"] = ulong.Parse(f[11]) * (10000000UL / (ulong)tickspersecond);
            properties["Priority"] = (uint)Math.Max(0, int.Parse(f[15]));
            long btime = long.Parse(File.ReadAllLines("/proc/stat").First(l => l.StartsWith("btime ")).Substring(6));
            DateTime start = DateTimeOffset.FromUnixTimeSeconds(btime).LocalDateTime.AddSeconds(double.Parse(f[19]) / tickspersecond);
            properties["CreationDate"] = ManagementDateTimeConverter.ToDmtfDateTime(start);
            // read now: the process may end before its owner is asked for
            uid = File.ReadAllLines(Path.Combine(procfolder, "status")).First(l => l.StartsWith("Uid:")).Substring(4).Trim().Split('\t')[0];
        }

        // a number of kB from /proc/<pid>/status; 0 when the process has none
        long status(string key)
        {
            string line = File.ReadAllLines(Path.Combine(procfolder, "status")).FirstOrDefault(l => l.StartsWith(key + ":"));
            return line == null ? 0 : long.Parse(line.Substring(key.Length + 1).Trim().Split(' ')[0]);
        }

        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, object options)
        {
            if (methodName != "GetOwner")
                throw new ManagementException("Method not found: " + methodName);
            ManagementBaseObject owner = new ManagementBaseObject();
            string user = File.ReadAllLines("/etc/passwd").Select(l => l.Split(':')).Where(p => p.Length > 2 && p[2] == uid).Select(p => p[0]).FirstOrDefault();
            owner.properties["User"] = user;
            return owner;
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        internal List<ManagementObject> objects = new List<ManagementObject>();

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementObjectSearcher
    {
        readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            if (!query.Trim().ToLowerInvariant().EndsWith("from win32_process"))
                throw new ManagementException("Invalid class: " + query);
            ManagementObjectCollection moc = new ManagementObjectCollection();
            foreach (string folder in Directory.GetDirectories("/proc").Where(d => Path.GetFileName(d).All(char.IsDigit)))
            {
                try
                {
                    moc.objects.Add(new ManagementObject(folder));
                }
                catch (IOException)
                {
                    // the process ended while it was read
                }
            }
            return moc;
        }
    }

    public static class ManagementDateTimeConverter
    {
        // DMTF text: yyyymmddHHMMSS.mmmmmm followed by the offset from UTC in minutes, "+060"
        public static DateTime ToDateTime(string dmtfDate)
        {
            DateTime dt = DateTime.ParseExact(dmtfDate.Substring(0, 21), "yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture);
            int offset = int.Parse(dmtfDate.Substring(21), CultureInfo.InvariantCulture);
            return new DateTimeOffset(dt, TimeSpan.FromMinutes(offset)).LocalDateTime;
        }

        internal static string ToDmtfDateTime(DateTime date)
        {
            int offset = (int)TimeZoneInfo.Local.GetUtcOffset(date).TotalMinutes;
            return date.ToString("yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture) + (offset < 0 ? "-" : "+") + Math.Abs(offset).ToString("000");
        }
    }
}
