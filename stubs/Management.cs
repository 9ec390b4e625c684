// Stand-in for WMI (System.Management), which is a Windows service: built in only where the OS is
// not Windows. It holds just the members that Program.cs calls, and answers a query of
// Win32_Processor with one processor whose AddressWidth is this OS's address width.
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ConnectionOptions
    {
    }

    public class ManagementScope
    {
        public ManagementScope(string path, ConnectionOptions options)
        {
        }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string queryString)
        {
            QueryString = queryString;
        }

        public string QueryString { get; private set; }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        public object this[string propertyName]
        {
            get
            {
                return properties[propertyName];
            }
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementObjectSearcher
    {
        private readonly ObjectQuery query;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            this.query = query;
        }

        /// <summary>
        /// Reads the class from "select ... from CLASS"; any class but Win32_Processor throws.
        /// </summary>
        public ManagementObjectCollection Get()
        {
            Match match = Regex.Match(query.QueryString, @"^\s*select\s+.+?\s+from\s+(\w+)", RegexOptions.IgnoreCase);
            if (match.Success == false || String.Equals(match.Groups[1].Value, "Win32_Processor", StringComparison.OrdinalIgnoreCase) == false)
            {
                throw new NotSupportedException("Invalid class in query: " + query.QueryString);
            }

            Dictionary<string, object> processor = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            processor["AddressWidth"] = (ushort)(Environment.Is64BitOperatingSystem ? 64 : 32);
            return new ManagementObjectCollection(new List<ManagementObject> { new ManagementObject(processor) });
        }
    }
}
