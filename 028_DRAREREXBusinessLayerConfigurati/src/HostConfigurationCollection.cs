using System;

using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using DRAREREX.BusinessLayer.Configuration.SerializableObjects;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;


namespace DRAREREX.BusinessLayer.Configuration
{
    /// <summary>
    /// Collection of host configurations identified by host name.
    /// </summary>
    [Serializable]
    public class HostConfigurationCollection : SerializableObject, IHostConfigurationCollection
    {
        /// <summary>
        /// Initializes instance of the object.
        /// </summary>
        public HostConfigurationCollection()
        {
            _source = new ConcurrentDictionary<string, HostConfiguration>();
        }

        /// <summary>
        /// Initializes instance of the object from serialized data.
        /// </summary>
        /// <param name="info">Serialized data.</param>
        /// <param name="context">Serialization context.</param>
        public HostConfigurationCollection(SerializationInfo info, StreamingContext context)
            : base(info, context, VersionCheck.CurrentAssembly)
        {
            // The info is kept rather than read here because the stored host configurations may
            // not be fully deserialized yet; it is read in onDeserialized.
            _serializationInfo = info;
        }

        /// <summary>
        /// Serialization version of the object.
        /// </summary>
        /// <returns>Serialization version.</returns>
        protected override int GetSerializationVersion() { return SERIALIZATION_VERSION; }

        #region IHostConfigurationCollection members
        /// <summary>
        /// Revision of the collection.
        /// </summary>
        public long Revision { get; set; }

        #endregion // IHostConfigurationCollection members

        #region ISerializable implementation

        /// <summary>
        /// Serializes the object into undelying data.
        /// </summary>
        /// <param name="info">Existing serialized data.</param>
        /// <param name="context">Serialization context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue(ENTRY_REVISION, Revision);
            // Only the values are written; keys are rebuilt from each HostName on load, so a key
            // and its HostName must always match.
            info.AddValue(ENTRY_HOST_CONFIGURATION_ARRAY, _source.Values.ToArray());
        }

        #endregion // ISerializable implementation

        #region Public area
        /// <summary>
        /// Whether the collection contains host configuration for the host.
        /// </summary>
        /// <param name="hostName">Name of the host to check.</param>
        /// <returns>Wether the collection contains configuration for the host.</returns>
        public bool Contains(string hostName)
        {
            // A null host name throws ArgumentNullException from ConcurrentDictionary.
            return _source.ContainsKey(hostName);
        }

        /// <summary>
        /// All host names, the collection contains configuration for.
        /// </summary>
        public IEnumerable<string> HostNames { get { return _source.Keys; } }

        /// <summary>
        /// Removes configuration for the host from the collection.
        /// </summary>
        /// <param name="cameraName">Name of the hots to remove.</param>
        public void Remove(string cameraName)
        {
            HostConfiguration configuration;

            _source.TryRemove(cameraName, out configuration);
        }

        /// <summary>
        /// Replaces all host names in the repository, that are the keys in the map, with mapped values.
        /// </summary>
        /// <param name="hostNameMap">Keys and values should not intersect.</param> 
        public void Replace(IDictionary<string, string> hostNameMap)
        {
            foreach (var pair in hostNameMap)
            {
                HostConfiguration configuration;
                if (_source.TryRemove(pair.Key, out configuration))
                {
                    // HostName is updated before re-adding so the key and HostName stay equal,
                    // which serialization relies on.
                    configuration.HostName = pair.Value;

                    _source[pair.Value] = configuration;
                }
            }
        }

        /// <summary>
        /// Compares this object with other one for equalness.
        /// </summary>
        /// <param name="obj">Another ojbect to compare with.</param>
        /// <returns>Whether this object equals to another one.</returns>
        public override bool Equals(object obj)
        {
            var b = obj as HostConfigurationCollection;
            if (b == null)
            {
                return false;
            }

            return _source.Values.CollectionEquals(b._source.Values);
        }

        /// <summary>
        /// Calculates a hash-code for this object.
        /// </summary>
        /// <returns>Hash-code for this object.</returns>
        public override int GetHashCode()
        {
            // Hashes one array holding the values collection.
            return new object[] { _source.Values }.GetHashForObjects();
        }

        #endregion // Public area

        #region Implementation details

        /// <summary>
        /// Tries to get host configuration from source, or creates configuration for new host if there is no configuration for such host.
        /// </summary>
        /// <param name="hostName">Name of the host to get configuration for.</param>
        /// <param name="hostConfiguration">Host configuration.</param>
        private void tryGetOrAddConfiguration(string hostName, out HostConfiguration hostConfiguration)
        {
            // The new HostConfiguration is built even when the host already exists and is then
            // discarded.
            hostConfiguration = _source.GetOrAdd(hostName, new HostConfiguration(hostName));
        }

        /// <summary>
        /// Called when deserialization is completed.
        /// </summary>
        /// <param name="context">Serialization context.</param>
        [OnDeserialized]
        void onDeserialized(StreamingContext context)
        {
            // Null when created with the default constructor or after a previous run of this
            // method, so the data is applied only once.
            if (_serializationInfo == null)
            {
                return;
            }

            // A missing array loads as an empty collection.
            var configurationArray = _serializationInfo.TryGetValue<HostConfiguration[]>(ENTRY_HOST_CONFIGURATION_ARRAY, new HostConfiguration[0]);
            // Two configurations with the same HostName make the dictionary constructor throw
            // ArgumentException.
            _source = new ConcurrentDictionary<string, HostConfiguration>(configurationArray.Select(config => new KeyValuePair<string, HostConfiguration>(config.HostName, config)));

            Revision = _serializationInfo.TryGetValue<long>(ENTRY_REVISION);

            // Released so the serialized data is not held for the lifetime of the collection.
            _serializationInfo = null;
        }

        #endregion // Implementation details

        #region Constants

        private const int SERIALIZATION_VERSION = 0;
        /// <summary>
        /// These entry names are the stored format; renaming one stops old data from loading.
        /// </summary>
        private const string ENTRY_HOST_CONFIGURATION_ARRAY = "hostConfigrationArray";
        private const string ENTRY_REVISION = "revision";

        #endregion // Constants

        #region Fields

        private ConcurrentDictionary<string, HostConfiguration> _source;
        private SerializationInfo _serializationInfo;

        #endregion // Fields
    }
}
