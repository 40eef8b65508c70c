// Stand-in for System.Management (Windows Management Instrumentation). WMI is a Windows host that
// this machine lacks, so the three classes Sysinfo queries (Win32_OperatingSystem,
// Win32_ComputerSystem, Win32_Product) are answered from the system's own files: /etc/os-release,
// /proc and the dpkg package database. Only the members Sysinfo calls are here.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ObjectQuery
    {
        public ObjectQuery(string queryString)
        {
            QueryString = queryString;
        }

        public string QueryString { get; set; }
    }

    public class PropertyData
    {
        internal PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }
    }

    public class ManagementObject
    {
        readonly List<PropertyData> _properties = new List<PropertyData>();

        internal ManagementObject Add(string name, object value)
        {
            _properties.Add(new PropertyData(name, value));
            return this;
        }

        public IEnumerable<PropertyData> Properties { get { return _properties; } }

        public object this[string propertyName]
        {
            get
            {
                var property = _properties.FirstOrDefault(p => string.Equals(p.Name, propertyName, StringComparison.OrdinalIgnoreCase));
                if (property == null)
                    throw new ManagementException("Not found");
                return property.Value;
            }
        }
    }

    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message) { }
    }

    public class ManagementObjectSearcher
    {
        readonly ObjectQuery _query;

        public ManagementObjectSearcher(ObjectQuery query)
        {
            _query = query;
        }

        /// <summary>
        /// Understands "SELECT * FROM &lt;class&gt;" for the three classes above.
        /// </summary>
        public List<ManagementObject> Get()
        {
            // Only the plain form SELECT * FROM one class is understood here. A column list or a
            // WHERE clause, which WMI accepts, gives "Invalid query" in this stub.
            var match = Regex.Match(_query.QueryString ?? "", @"^\s*SELECT\s+\*\s+FROM\s+(\w+)\s*$", RegexOptions.IgnoreCase);
            switch (match.Success ? match.Groups[1].Value.ToLowerInvariant() : "")
            {
                case "win32_operatingsystem": return new List<ManagementObject> { OperatingSystem() };
                case "win32_computersystem": return new List<ManagementObject> { ComputerSystem() };
                // Win32_Product is answered from dpkg packages rather than installed MSI products.
                // Vendor is taken from the Maintainer field.
                case "win32_product": return Products();
                default: throw new ManagementException(match.Success ? "Invalid class" : "Invalid query");
            }
        }

        static ManagementObject OperatingSystem()
        {
            var release = KeyValues("/etc/os-release", '=');
            var meminfo = KeyValues("/proc/meminfo", ':');
            return new ManagementObject()
                .Add("Caption", Get(release, "PRETTY_NAME"))
                .Add("Version", ReadLine("/proc/sys/kernel/osrelease"))
                .Add("OSArchitecture", Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit")
                .Add("CSName", ReadLine("/proc/sys/kernel/hostname"))
                .Add("TotalVisibleMemorySize", Kilobytes(meminfo, "MemTotal"))
                .Add("FreePhysicalMemory", Kilobytes(meminfo, "MemAvailable"))
                .Add("LastBootUpTime", BootTime());
        }

        static ManagementObject ComputerSystem()
        {
            var meminfo = KeyValues("/proc/meminfo", ':');
            ulong? memTotal = Kilobytes(meminfo, "MemTotal");
            return new ManagementObject()
                .Add("Name", ReadLine("/proc/sys/kernel/hostname"))
                .Add("Domain", ReadLine("/proc/sys/kernel/domainname"))
                .Add("Manufacturer", ReadLine("/sys/class/dmi/id/sys_vendor"))
                .Add("Model", ReadLine("/sys/class/dmi/id/product_name"))
                .Add("NumberOfLogicalProcessors", (uint)File.ReadLines("/proc/cpuinfo").Count(l => l.StartsWith("processor", StringComparison.Ordinal)))
                .Add("TotalPhysicalMemory", memTotal * 1024)
                .Add("UserName", Environment.UserName);
        }

        /// <summary>
        /// One object per package the dpkg database marks as installed.
        /// </summary>
        static List<ManagementObject> Products()
        {
            var products = new List<ManagementObject>();
            foreach (string stanza in Regex.Split(File.ReadAllText("/var/lib/dpkg/status"), @"\n\s*\n"))
            {
                var fields = Regex.Matches(stanza, @"^([\w-]+): ?(.*)$", RegexOptions.Multiline).Cast<Match>()
                    .GroupBy(m => m.Groups[1].Value).ToDictionary(g => g.Key, g => g.First().Groups[2].Value.Trim());
                if (Get(fields, "Status") == "install ok installed")
                    products.Add(new ManagementObject().Add("Name", Get(fields, "Package")).Add("Version", Get(fields, "Version")).Add("Vendor", Get(fields, "Maintainer")));
            }
            return products;
        }

        static Dictionary<string, string> KeyValues(string path, char separator)
        {
            var values = new Dictionary<string, string>();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadLines(path))
                {
                    int at = line.IndexOf(separator);
                    if (at > 0)
                        values[line.Substring(0, at).Trim()] = line.Substring(at + 1).Trim().Trim('"');
                }
            }
            return values;
        }

        static string Get(Dictionary<string, string> values, string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : null;
        }

        static ulong? Kilobytes(Dictionary<string, string> meminfo, string key)
        {
            string value = Get(meminfo, key);
            return value == null ? (ulong?)null : ulong.Parse(value.Split(' ')[0], CultureInfo.InvariantCulture);
        }

        static string ReadLine(string path)
        {
            return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
        }

        /// <summary>
        /// In WMI's datetime form, e.g. "20261214103000.000000+000".
        /// </summary>
        static string BootTime()
        {
            string btime = File.ReadLines("/proc/stat").FirstOrDefault(l => l.StartsWith("btime ", StringComparison.Ordinal));
            if (btime == null)
                return null;
            DateTime boot = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(long.Parse(btime.Substring(6), CultureInfo.InvariantCulture));
            // The time is UTC with a +000 offset, whereas WMI reports the boot time as local time
            // with the local offset in minutes.
            return boot.ToString("yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture) + "+000";
        }
    }
}
