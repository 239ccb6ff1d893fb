using System;

namespace garvito.ngp.Common
{
    /// <summary>
    /// Turns names relative to a host ("Type.id[/access point]") into full ones ("hosts/&lt;host&gt;/Type.id...")
    /// and back. The host is the one this process runs as: NGP_NODE_NAME when set, else the machine name.
    /// </summary>
    public static class NamesConverter
    {
        private const string HostsPrefix = ObjectName.HOSTS + "/";

        public static string LocalHostName
        {
            get
            {
                string node = Environment.GetEnvironmentVariable("NGP_NODE_NAME");
                return string.IsNullOrEmpty(node) ? Environment.MachineName : node;
            }
        }

        public static string Qualify(string name)
        {
            return Qualify(name, LocalHostName);
        }

        /// <summary>Full names and empty ones are returned as they are.</summary>
        public static string Qualify(string name, string host)
        {
            if (string.IsNullOrEmpty(name) || name.StartsWith(HostsPrefix, StringComparison.Ordinal))
            {
                return name;
            }
            return HostsPrefix + host + "/" + name;
        }

        /// <summary>Drops the "hosts/&lt;host&gt;/" prefix of a full name; other names are returned as they are.</summary>
        public static string Unqualify(string name)
        {
            if (string.IsNullOrEmpty(name) || !name.StartsWith(HostsPrefix, StringComparison.Ordinal))
            {
                return name;
            }
            int slash = name.IndexOf('/', HostsPrefix.Length);
            return slash < 0 ? name : name.Substring(slash + 1);
        }
    }

    /// <summary>NamesConverter bound to the host of a given object, e.g. the object being configured.</summary>
    public class RelativeNamesConverter
    {
        private readonly string _host;

        public RelativeNamesConverter(string objectName)
            : this(ObjectName.Parse(objectName))
        {
        }

        public RelativeNamesConverter(ObjectName objectName)
        {
            _host = objectName.ObjectParent;
        }

        public string Qualify(string name)
        {
            return NamesConverter.Qualify(name, _host);
        }

        public string Unqualify(string name)
        {
            return NamesConverter.Unqualify(name);
        }

        public string[] Qualify(string[] names)
        {
            return Array.ConvertAll(names, Qualify);
        }

        public string[] Unqualify(string[] names)
        {
            return Array.ConvertAll(names, Unqualify);
        }
    }
}
