// Stand-in for Windows' WMI (System.Management), which Linux lacks and Mono does not implement.
// It holds only the members that Register.cs calls and answers its three classes from /sys:
// Win32_PhysicalMedia and Win32_BIOS (SerialNumber), Win32_NetworkAdapterConfiguration
// (MacAddress, IPEnabled). A class with no matching file has no instance.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class PropertyData
    {
        public PropertyData(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }

    public class PropertyDataCollection
    {
        private readonly Dictionary<string, PropertyData> properties = new Dictionary<string, PropertyData>(StringComparer.OrdinalIgnoreCase);

        public PropertyData this[string propertyName]
        {
            get
            {
                PropertyData data;
                if (!properties.TryGetValue(propertyName, out data))
                {
                    throw new ManagementException("Not found");
                }
                return data;
            }
        }

        internal void Add(string name, object value)
        {
            properties[name] = new PropertyData(value);
        }
    }

    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message) { }
    }

    public class ManagementObject
    {
        private readonly PropertyDataCollection properties = new PropertyDataCollection();

        public PropertyDataCollection Properties { get { return properties; } }

        public object this[string propertyName] { get { return properties[propertyName].Value; } }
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

        internal static ManagementObjectCollection Of(string className)
        {
            var list = new List<ManagementObject>();
            switch (className.ToLowerInvariant())
            {
                case "win32_physicalmedia":
                    foreach (string block in Directory.GetDirectories("/sys/block"))
                    {
                        string serial = ReadFirst(Path.Combine(block, "serial"), Path.Combine(block, "device/serial"));
                        if (serial != null)
                        {
                            list.Add(Instance("SerialNumber", serial));
                        }
                    }
                    break;
                case "win32_bios":
                    string bios = ReadFirst("/sys/class/dmi/id/product_serial");
                    if (bios != null)
                    {
                        list.Add(Instance("SerialNumber", bios));
                    }
                    break;
                case "win32_networkadapterconfiguration":
                    foreach (string net in Directory.GetDirectories("/sys/class/net").OrderBy(p => p, StringComparer.Ordinal))
                    {
                        string mac = ReadFirst(Path.Combine(net, "address"));
                        bool up = ReadFirst(Path.Combine(net, "operstate")) == "up";
                        bool loopback = ReadFirst(Path.Combine(net, "type")) == "772";
                        ManagementObject adapter = Instance("MacAddress", mac == null ? null : mac.ToUpperInvariant());
                        adapter.Properties.Add("IPEnabled", up && !loopback);
                        list.Add(adapter);
                    }
                    break;
                default:
                    throw new ManagementException("Invalid class");
            }
            return new ManagementObjectCollection(list);
        }

        private static ManagementObject Instance(string name, object value)
        {
            var mo = new ManagementObject();
            mo.Properties.Add(name, value);
            return mo;
        }

        private static string ReadFirst(params string[] paths)
        {
            foreach (string path in paths)
            {
                try
                {
                    string text = File.ReadAllText(path).Trim();
                    if (text.Length > 0)
                    {
                        return text;
                    }
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
            return null;
        }
    }

    public class ManagementObjectSearcher
    {
        private readonly string queryString;

        /// <param name="queryString">A WQL query such as "SELECT * FROM Win32_BIOS"</param>
        public ManagementObjectSearcher(string queryString)
        {
            this.queryString = queryString;
        }

        /// <summary>
        /// Only the word after FROM is used, so a WHERE clause or a property list is ignored and
        /// every instance of the class is returned, unlike WMI, which applies the query's
        /// conditions.
        /// </summary>
        public ManagementObjectCollection Get()
        {
            string[] words = queryString.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            int from = Array.FindIndex(words, w => w.Equals("FROM", StringComparison.OrdinalIgnoreCase));
            if (from < 0 || from + 1 >= words.Length)
            {
                throw new ManagementException("Invalid query");
            }
            return ManagementObjectCollection.Of(words[from + 1]);
        }
    }

    public class ManagementClass : ManagementObject
    {
        private readonly string path;

        public ManagementClass(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// The path is taken as a bare class name, so a path with a namespace, which WMI accepts,
        /// throws ManagementException in this stub.
        /// </summary>
        public ManagementObjectCollection GetInstances()
        {
            return ManagementObjectCollection.Of(path);
        }
    }
}
