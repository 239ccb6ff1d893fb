/*
 * Shared plumbing for the business-layer tests: opening and closing a root connection, registering
 * device repository files, small sequence helpers and a timestamped text log. connect creates the
 * root, lets a subclass react through onConnected and then takes the first host; disconnect undoes
 * this. Subclasses load repository files from onConnected, because initializeRepository requires
 * the root to exist.
 */
using System.Collections.Generic;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using System.IO;
using Drarerex.Ngp.BusinessLayer.Configuration;
using System.Reflection;
using garvito.ngp.BusinessLayer;

namespace Drarerex.Ngp.BusinessLayer.Test
{
    public class NgpTestBase
    {
        /// <summary>
        /// Timeouts are in milliseconds: 30 and 10 seconds.
        /// </summary>
        public static int LARGE_TIMEOUT = 30 * 1000;
        public static int SMALL_TIMEOUT = 10 * 1000;

        protected garvito.ngp.BusinessLayer.IRoot _root;
        protected IHost _host;
        protected DeviceInfoRepository _repository;

        protected DeviceInfoRepository createRepository(IEnumerable<string> files)
        {
            // Files are opened, registered and closed one at a time. A missing or unreadable file
            // throws and stops registration at that file.
            DeviceInfoRepository repository = new DeviceInfoRepository();
            foreach (string item in files)
            {
                using (var readStream = File.OpenRead(item))
                {
                    repository.RegisterDeviceInfo(readStream);
                }
            }

            return repository;
        }

        protected void initializeRepository(IEnumerable<string> files)
        {
            // Must run after the root is created, which is why subclasses call it from
            // onConnected. The built repository is kept in _repository and also passed to the test
            // initializer.
            if (_root == null)
            {
                throw new System.InvalidOperationException("Field _root not initialized.");
            }
            FieldInfo f = typeof(garvito.ngp.BusinessLayer.Impl.Root).GetField("_container", BindingFlags.NonPublic | BindingFlags.Instance);

            _repository = createRepository(files);
            Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.RepositoryManagerTestInitializer.Initialize(_repository);
        }

        protected string LocalDirectory
        {
            get
            {
                // GetType() gives the runtime subclass, so rep paths resolve next to the assembly
                // that holds the test class.
                return Path.GetDirectoryName(Assembly.GetAssembly(GetType()).Location);
            }
        }
        private bool isConnected
        {
            get
            {
                return (_root != null);
            }
        }
        protected virtual void onConnected(IRoot root)
        {

        }
        protected void connect(string s)
        {
            // Reconnecting first tears down any earlier root, so only one root is open at a time.
            if (isConnected)
            {
                disconnect();
            }
            _root = garvito.ngp.BusinessLayer.Impl.Root.CreateRoot(s, 0, "TRACE","");
            if (_root == null)
            {
                throw new System.Exception("can't get IRoot");
            }
            // onConnected runs before a host is chosen. The loop keeps only the first host, and a
            // domain with no hosts leaves _host null and throws.
            onConnected(_root);
            foreach (IHost host in _root.Domain.Hosts)
            {
                _host = host;
                break;
            }
            if (_host == null)
            {
                throw new System.Exception("can't get IHost");
            }
        }
        protected void disconnect()
        {
            if (!isConnected)
            {
                return;
            }
            // Clears _host before disposing the root, so both fields are null once disconnected.
            _host = null;
            _root.Dispose();
            _root = null;
        }

        protected static void setSettingsValue(ISettings settings, string key, object value)
        {
            // Finds the property descriptor by its key name, then sets the value stored for that
            // descriptor.
            settings.PropertiesValue[settings.SettingsDescriptor.Properties[key]].Value = value;
        }

        protected static bool contains<T>(IEnumerable<T> sequence, T item) where T : class
        {
            foreach (T val in sequence)
            {
                // The static object.Equals also handles null elements; otherwise it calls the
                // element's own Equals.
                if (Equals(val, item))
                    return true;
            }
            return false;
        }

        protected static T getFirst<T>(IEnumerable<T> sequence) where T : class
        {
            System.Collections.Generic.IEnumerator<T> e = sequence.GetEnumerator();
            // Returns null for an empty sequence.
            if (!e.MoveNext()) return null;
            return e.Current;
        }

        protected static int getCount<T>(IEnumerable<T> sequence)
        {
            int total = 0;
            foreach (T val in sequence)
            {
                total++;
            }
            return total;
        }

        protected void dumpNow(string format, params object[] args)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendFormat("{0} : ", System.DateTime.Now.ToString());
            // Each line starts with the local time, and the message is formatted with args before
            // a newline is added. Braces in format are placeholders, so literal braces must be
            // doubled.
            sb.AppendFormat(format + "\n", args);
            _results.Append(sb.ToString());
        }

        protected System.Text.StringBuilder _results = new System.Text.StringBuilder();

        protected void dumpISettings(ISettings settings)
        {
            foreach (var s in settings.PropertiesValue)
            {
                string name = s.Key.Name;
                object value = s.Value.Value;
                if ((value is System.Collections.IEnumerable) && !(value is string))
                {
                    foreach (object val in (System.Collections.IEnumerable)value)
                    {
                    }
                }
            }
        }
    }
}
