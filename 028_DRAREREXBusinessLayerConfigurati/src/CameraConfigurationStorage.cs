/*
 * Keeps per-camera settings (privacy masks, overlay text and archive search queries) in a
 * thread-safe dictionary keyed by camera name, and saves and loads them through the .NET
 * serialization interfaces. Every getter and setter goes through tryGetOrAddConfiguration, so
 * asking for a camera that is not stored yet creates an empty entry for it. Setters, Remove and
 * Replace change the shared dictionary in place. Only the setters and Remove raise IsModified. The
 * serialized form is a count followed by one numbered entry per camera, plus a revision entry from
 * version 2 on.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Collections.Concurrent;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.BusinessLayer.Configuration.SerializableObjects;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;

namespace DRAREREX.BusinessLayer.Configuration
{
    using CameraConfigurationMap = ConcurrentDictionary<string, CameraConfiguration>;

    [Serializable]
    public class CameraConfigurationStorage : SerializableObject, ICameraConfigurationStorage
    {

        #region Constants
        
        /// <summary>
        /// Bumped to 2 when the revision entry was added. The constructor reads the revision only
        /// when the stored version is 2 or higher.
        /// </summary>
        private const int SERIALIZATION_VERSION = 2;

        #endregion

        #region Serialization entries
        private const string ENTRY_VERSION = "CameraConfigStorage.version";
        /// <summary>
        /// Used as a prefix: camera i is written as this text followed by i, such as
        /// CameraConfigStorageMap0 and CameraConfigStorageMap1.
        /// </summary>
        private const string ENTRY_CAMERA_CONFIGURATION_MAP = "CameraConfigStorageMap";
        private const string ENTRY_COUNT = "count";
        private const string ENTRY_REVISION = "revision";

        #endregion

        #region Private members

        /// <summary>
        /// Keyed by camera name. The key is expected to match CameraConfiguration.CameraName, which
        /// Replace keeps in step.
        /// </summary>
        private readonly CameraConfigurationMap _source;

        #endregion

        #region Constructors

        public CameraConfigurationStorage()
        {
            _source = new CameraConfigurationMap();
        }

        /// <summary>
        /// Deserialization constructor. It rebuilds the map from the count and numbered entries
        /// written by GetObjectData.
        /// </summary>
        public CameraConfigurationStorage(SerializationInfo info, StreamingContext context) :
            base(info, context, VersionCheck.AllowMinorLess1)
        {
            _source = new CameraConfigurationMap();
            // This is the stored format version, read before the entries so that it can decide
            // below whether a revision entry exists.
            var version = info.TryGetValue<int>(GetVersionEntry());
            var sourceCount = info.GetInt32(ENTRY_COUNT);

            for (var i = 0; i < sourceCount; ++i)
            {
                var cameraConfigurationMap = ENTRY_CAMERA_CONFIGURATION_MAP + i;
                var queryConfiguration = info.TryGetValue<CameraConfiguration>(cameraConfigurationMap);
                // An entry that comes back null is logged and skipped, so the map can end up with
                // fewer cameras than the stored count.
                if (queryConfiguration != null)
                {
                    // The key comes from the configuration's own name. If two entries share a
                    // name, TryAdd keeps the first and drops the later one.
                    _source.TryAdd(queryConfiguration.CameraName, queryConfiguration);
                }
                else
                    Log.Warn($"Configuration for '{cameraConfigurationMap}' is empty");
            }
            // Data written at version 1 has no revision entry, so Revision starts at 0. From
            // version 2 the stored value is used.
            Revision = version < 2 ? 0 : info.GetInt64(ENTRY_REVISION);
        }

        #endregion

        #region Overrides

        protected override int GetSerializationVersion()
        {
            return SERIALIZATION_VERSION;
        }

        protected override string GetVersionEntry()
        {
            return ENTRY_VERSION;
        }

        #endregion

        #region Public methods

        public long Revision { get; set; }

        public bool IsModified { get; set; }

        /// <summary>
        /// Writes the revision, then the count, then camera i under the prefixed key. For two
        /// cameras this gives count 2 and entries ...Map0 and ...Map1. The numbering follows
        /// dictionary enumeration order, which is not the order the cameras were added.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue(ENTRY_REVISION, Revision);
            info.AddValue(ENTRY_COUNT, _source.Count);

            var i = 0;
            foreach (var value in _source)
            {
                info.AddValue(ENTRY_CAMERA_CONFIGURATION_MAP + i, value.Value, typeof(CameraConfiguration));
                ++i;
            }
        }

        public bool Contains(string cameraName)
        {
            return _source.ContainsKey(cameraName);
        }

        public IPrivacyMaskSettings GetPrivacyMaskSettings(string cameraName)
        {
            CameraConfiguration configuration;
            tryGetOrAddConfiguration(cameraName, out configuration);
            // A missing settings object is created and stored on the configuration, so later calls
            // see the same instance. The caller gets a clone of it.
            var result = configuration.PrivacyMaskSettings ?? (configuration.PrivacyMaskSettings = new PrivacyMaskSettings(cameraName));
            return result.Clone();
        }

        public IOverlayTextSettings GetOverlayTextSettings(string cameraName)
        {
            CameraConfiguration configuration;

            tryGetOrAddConfiguration(cameraName, out configuration);
            var result = configuration.OverlayTextSettings ?? (configuration.OverlayTextSettings = new OverlayTextSettings(cameraName));
            return result.Clone();
        }

        public IEnumerable<IQuery> GetQueries(string cameraName)
        {
            CameraConfiguration configuration;

            tryGetOrAddConfiguration(cameraName, out configuration);
            // A missing list is replaced by an empty list, which is stored, so the result is not
            // null.
            return configuration.Queries ?? (configuration.Queries = new List<IQuery>());
        }

        public IDictionary<string, IEnumerable<IQuery>> GetAllQueries()
        {
            return _source.ToDictionary(k => k.Key, v => v.Value.Queries);
        }

        /// <summary>
        /// Stores the given sequence as it is, without cloning it.
        /// </summary>
        public void SetQueries(string cameraName, IEnumerable<IQuery> queries)
        {
            CameraConfiguration configuration;

            tryGetOrAddConfiguration(cameraName, out configuration);
            configuration.Queries = queries;
            IsModified = true;
        }

        public void SetPrivacyMaskSettings(string cameraName, IPrivacyMaskSettings settings)
        {
            CameraConfiguration configuration;
            
            tryGetOrAddConfiguration(cameraName, out configuration);
            // Stores a clone of the argument, so later changes the caller makes to its own object
            // do not reach the storage.
            configuration.PrivacyMaskSettings = settings.Clone();
            IsModified = true;
        }

        public void SetOverlayTextSettings(string cameraName, IOverlayTextSettings settings)
        {
            CameraConfiguration configuration;

            tryGetOrAddConfiguration(cameraName, out configuration);
            configuration.OverlayTextSettings = settings.Clone();
            IsModified = true;
        }
        
        /// <summary>
        /// Flags the storage as modified even when no camera had that name.
        /// </summary>
        public void Remove(string cameraName)
        {
            CameraConfiguration configuration;
            _source.TryRemove(cameraName, out configuration);
            IsModified = true;
        }

        /// <summary>
        /// Used on rename camera event(update camera name)
        /// </summary>
        /// <param name="cameraNameMap">Key - old name, value - new name</param>
        public void Replace(IDictionary<string, string> cameraNameMap)
        {
            // An old name that is not stored is ignored. If the new name is already a key, the
            // indexer overwrites that entry with the renamed configuration.
            cameraNameMap.ForEach(map =>
            {
                CameraConfiguration configuration;
                if (_source.TryRemove(map.Key, out configuration))
                {
                    configuration.CameraName = map.Value;
                    _source[configuration.CameraName] = configuration;
                }
            });
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            foreach (var item in _source)
            {
                sb.AppendLine("Camera - '" + item.Key + "'");
            }

            return sb.ToString();
        }
        #endregion

        #region Overrides of Object

        /// <summary>
        /// Compares the number of cameras first, then the configurations in any order. Keys are not
        /// compared directly.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as CameraConfigurationStorage;
            if (other == null)
            {
                return false;
            }
            
            if (other._source.Count != _source.Count)
            {
                return false;
            }

            return other._source.Values.CollectionEqualsWithoutOrder(_source.Values);
        }

        public override int GetHashCode()
        {
            // The hash depends only on the camera names.
            return HashCodeUtility.GetHashForObjects(_source.Keys);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns the stored configuration, or adds a new empty one. If TryAdd fails because
        /// another thread added the name in the meantime, the stored instance is read back, so
        /// every caller ends up with the same object.
        /// </summary>
        private void tryGetOrAddConfiguration(string cameraName, out CameraConfiguration cameraConfiguration)
        {
            if (!_source.TryGetValue(cameraName, out cameraConfiguration))
            {
                cameraConfiguration = new CameraConfiguration(cameraName);
                if (!_source.TryAdd(cameraName, cameraConfiguration))
                {
                    _source.TryGetValue(cameraName, out cameraConfiguration);
                }
            }
        }

        #endregion
    }
}
