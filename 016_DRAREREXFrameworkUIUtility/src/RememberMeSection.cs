/*
 * Configuration section holding a remembered login: a host name, one credentials element and a
 * keyed collection of connection nodes, each with name, URL, cluster node name and port. Every
 * property reads and writes through the ConfigurationElement property bag under the attribute name
 * given in its ConfigurationProperty attribute. Clear blanks the values and empties the node
 * collection in memory.
 */
using System.Configuration;

namespace DRAREREX.Framework.UI.Utility
{
    public class RememberMeSection : ConfigurationSection
    {
        /// <summary>
        /// Assigns a fresh credentials element so Credentials is non-null from construction, which
        /// Clear relies on when writing into it.
        /// </summary>
        public RememberMeSection()
        {
            Credentials = new CredentialsElement();
        }

        /// <summary>
        /// Sets host, user name and password to empty strings and removes every connection node;
        /// nothing here saves the section.
        /// </summary>
        public void Clear()
        {
            HostName = string.Empty;

            Credentials.UserName = string.Empty;
            Credentials.Password = string.Empty;

            ConnectionNodes.Clear();
        }

        [ConfigurationProperty("hostName", DefaultValue = "", IsRequired = false)]
        public string HostName
        {
            get
            {
                return (string)base["hostName"];
            }
            set
            {
                base["hostName"] = value;
            }
        }

        [ConfigurationProperty("Credentials")]
        public CredentialsElement Credentials
        {
            get
            {
                return (CredentialsElement)base["Credentials"];
            }
            set
            {
                base["Credentials"] = value;
            }
        }

        /// <summary>
        /// AddItemName makes each collection entry appear under the element name ConnectionNode.
        /// </summary>
        [ConfigurationProperty("ConnectionNodes", IsDefaultCollection = true)]
        [ConfigurationCollection(typeof(ConnectionNodeElementCollection), AddItemName = "ConnectionNode")]
        public ConnectionNodeElementCollection ConnectionNodes
        {
            get
            {
                return (ConnectionNodeElementCollection)base["ConnectionNodes"];
            }
            set
            {
                base["ConnectionNodes"] = value;
            }
        }

        [ConfigurationCollection(typeof(ConnectionNodeElement))]
        public class ConnectionNodeElementCollection : ConfigurationElementCollection
        {
            protected override ConfigurationElement CreateNewElement()
            {
                return new ConnectionNodeElement();
            }

            /// <summary>
            /// Expects the combined key built by GetElementKey, not the bare node name.
            /// </summary>
            public ConnectionNodeElement this[string key]
            {
                get { return (ConnectionNodeElement)BaseGet(key); }
            }

            /// <summary>
            /// Name followed directly by ClusterNodeName with no separator, e.g. "node1" and "A"
            /// give "node1A"; nodes sharing a name but differing in cluster node name get distinct
            /// keys.
            /// </summary>
            protected override object GetElementKey(ConfigurationElement element)
            {
                return ((ConnectionNodeElement)element).Name + ((ConnectionNodeElement)element).ClusterNodeName;
            }

            public void Add(ConnectionNodeElement node)
            {
                BaseAdd(node);
            }

            public void Clear()
            {
                BaseClear();
            }
        }

        public class CredentialsElement : ConfigurationElement
        {
            [ConfigurationProperty("userName", DefaultValue = "", IsRequired = true, IsKey = true)]
            public string UserName
            {
                get { return (string)base["userName"]; }
                set { base["userName"] = value; }
            }

            [ConfigurationProperty("password", DefaultValue = "", IsRequired = true)]
            public string Password
            {
                get { return (string)base["password"]; }
                set { base["password"] = value; }
            }
        }

        public class ConnectionNodeElement : ConfigurationElement
        {
            [ConfigurationProperty("name", DefaultValue = "", IsRequired = true)]
            public string Name
            {
                get { return (string)base["name"]; }
                set { base["name"] = value; }
            }

            [ConfigurationProperty("url", DefaultValue = "", IsRequired = false)]
            public string Url
            {
                get { return (string)base["url"]; }
                set { base["url"] = value; }
            }

            [ConfigurationProperty("clusterNodeName", DefaultValue = "", IsRequired = false)]
            public string ClusterNodeName
            {
                get { return (string)base["clusterNodeName"]; }
                set { base["clusterNodeName"] = value; }
            }

            // Integers
            [ConfigurationProperty("port", DefaultValue = 0, IsRequired = false)]
            [IntegerValidator(ExcludeRange = false, MaxValue = 65535, MinValue = 0)]
            public int Port
            {
                // The validator limits Port to 0..65535; the default 0 lies inside that range, so
                // an absent port passes validation.
                get
                {
                    return (int)base["port"];
                }
                set
                {
                    base["port"] = value;
                }
            }
        }
    }
}
