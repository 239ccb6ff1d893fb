/*
 * Keeps one CameraConfiguration per camera name in a concurrent dictionary and serializes them as
 * a count followed by entries numbered from zero. Each getter first ensures a configuration exists
 * for the name, creating a default settings section when it is missing. For settings sections it
 * returns the result of Clone rather than the stored object. Setters overwrite a section and raise
 * IsModified. Revision travels with the serialized data, while IsModified is only held in memory.
 */
namespace DRAREREX.BusinessLayer.Configuration
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;
    using DRAREREX.BusinessLayer.Configuration.SerializableObjects;
    using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
    using DRAREREX.BusinessLayer.Contracts.Configuration;
    using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// Structure holding alternative settings for camera
    /// <remarks> If a class pretends to be serializable be so kind and see serialization note bellow </remarks>
    /// <para>Class shall not be modified! If class is modified this were serialization method (read note first)
    /// <see cref="GetObjectData"/> and all constructors <see cref="CameraConfiguration(SerializationInfo,StreamingContext)"/> shall also be modified </para>
    /// </summary>
    [Serializable]
    public class CameraConfigurationStorage : SerializableObject, ICameraConfigurationStorage
    {
        #region Constructors
        public CameraConfigurationStorage()
        {
            // The field has no initializer, so each constructor must create the dictionary itself.
            _source = new ConcurrentDictionary<string, CameraConfiguration>();
        }

        #endregion Constructors

        #region Serialization

        /// <summary>
        /// Serialization ctor to load previously serialized project.
        /// <remarks>Shall be overriden by descandant. Otherwise code shall be written that generate exception in the case of settings object is derived from this class.</remarks>
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public CameraConfigurationStorage(SerializationInfo info, StreamingContext context):base(info, context, VersionCheck.LESS_OR_EQUAL)
        {
            // This constructor does not chain to the parameterless one, so it creates the
            // dictionary again here.
            _source = new ConcurrentDictionary<string, CameraConfiguration>();

            // This reads the same version entry the base constructor checks. It decides below
            // whether a revision entry exists in the stream.
            var version = info.GetInt32(GetVersionEntry());
            var count = info.GetInt32(ENTRY_COUNT);
            // Entry names are CameraConfigStorageMap0 to CameraConfigStorageMap(count-1). This
            // matches the contiguous counter used in GetObjectData, so a count of 3 reads Map0,
            // Map1 and Map2.
            for (var i = 0; i < count; ++i)
            {
                string entryName = ENTRY_CAMERA_CONFIGURATION_MAP + i.ToString();
                var cameraConfiguration = info.TryGetValue<CameraConfiguration>(entryName);
                if (cameraConfiguration != null)
                {
                    // The key is the name stored inside the configuration, not the entry name. If
                    // two entries share a camera name, TryAdd keeps the first and drops the later
                    // one without a warning.
                    _source.TryAdd(cameraConfiguration.CameraName, cameraConfiguration);
                }
                else
                {
                    Log.Warn("[CameraConfigurationStorage]: Configuration for '{0}' is empty", entryName);
                }
            }

            // Streams written before version 2 have no revision entry. For example, version 1
            // gives Revision 0, while version 2 reads the "revision" value.
            Revision = version < 2 ? 0 : info.GetInt64(ENTRY_REVISION);
        }

        protected override int GetSerializationVersion()
        {
            return SERIALIZATION_VERSION;
        }

        protected override string GetVersionEntry()
        {
            return ENTRY_VERSION;
        }

        #endregion Serialization

        #region Parameters
        public long Revision { get; set; }
        /// <summary>
        /// GetObjectData never writes this flag, so a freshly deserialized storage starts with it
        /// false.
        /// </summary>
        public bool IsModified { get; set; }
        #endregion Parameters

        #region Constants

        /// <summary>
        /// The deserialization constructor treats any stored version below this one as lacking the
        /// revision entry.
        /// </summary>
        private const int SERIALIZATION_VERSION = 2;

        /// <summary>
        /// Serialization key for Version.
        /// </summary>
        private const string ENTRY_VERSION = "CameraConfigStorage.version";

        private const string ENTRY_CAMERA_CONFIGURATION_MAP = "CameraConfigStorageMap";

        private const string ENTRY_COUNT = "count";
        /// <summary>
        /// Keyed by camera name. Replace keeps each key equal to its configuration's CameraName,
        /// and deserialization depends on that match because it rebuilds keys from CameraName.
        /// </summary>
        private readonly ConcurrentDictionary<string, CameraConfiguration> _source;

        private const string ENTRY_REVISION = "revision";

        #endregion Constants

        #region Methods

        /// <summary>
        /// Implement ISerializable.
        /// </summary>
        /// <remarks>
        /// When overriden by a descendant, never forget to call the base.GetObjectData() serialization method at the beginning of your own one to
        /// maintain backward compatibility.
        /// </remarks>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue(ENTRY_REVISION, Revision);
            // The count is written first so the constructor knows how many numbered entries to
            // read.
            info.AddValue(ENTRY_COUNT, _source.Count);

            var counter = 0;
            foreach (var item in _source)
            {
                // The counter restarts at zero on every call, so entry numbers stay contiguous
                // whatever the dictionary's enumeration order is.
                info.AddValue(ENTRY_CAMERA_CONFIGURATION_MAP + counter.ToString(), item.Value, typeof(CameraConfiguration));
                ++counter;
            }
        }

        #region ICameraConfigurationStorage
        public bool Contains(string cameraName)
        {
            // Unlike the getters, this never creates an entry for an unknown name.
            return _source.ContainsKey(cameraName);
        }

        public IEnumerable<string> CameraNames
        {
            get { return _source.Keys; }
        }

        public IImmervisionPanomorphSettings GetPanomorphSettings(string cameraName)
        {
            CameraConfiguration cameraConfiguration;
            tryGetOrAddConfiguration(cameraName, out cameraConfiguration);
            // The default section is stored before it is cloned, so later calls and serialization
            // see it. This getter adds state without setting IsModified.
            return (cameraConfiguration.Panomorph ?? (cameraConfiguration.Panomorph = new ImmervisionPanomorphSettings(cameraName))).Clone();
        }

        public IVideoBufferSettings GetVideoBufferSettings(string cameraName)
        {
            CameraConfiguration cameraConfiguration;
            tryGetOrAddConfiguration(cameraName, out cameraConfiguration);
            return (cameraConfiguration.VideoBuffer ?? (cameraConfiguration.VideoBuffer = new VideoBufferSettings(cameraName))).Clone();
        }

        public Contracts.Configuration.Camera.IAlternativeViewSettings GetAlternativeViewSettings(string cameraName)
        {
            CameraConfiguration cameraConfiguration;
            tryGetOrAddConfiguration(cameraName, out cameraConfiguration);
            return (cameraConfiguration.AlternativeView ?? (cameraConfiguration.AlternativeView = new AlternativeViewSettings(cameraName))).Clone();
        }

        public IPrivacyMaskSettings GetPrivacyMaskSettings(string cameraName)
        {
            CameraConfiguration cameraConfiguration;
            tryGetOrAddConfiguration(cameraName, out cameraConfiguration);
            return (cameraConfiguration.PrivacyMaskSettings ?? (cameraConfiguration.PrivacyMaskSettings = new PrivacyMaskSettings(cameraName))).Clone();
        }

        public IOverlayTextSettings GetOverlayTextSettings(string cameraName)
        {
            CameraConfiguration cameraConfiguration;
            tryGetOrAddConfiguration(cameraName, out cameraConfiguration);
            return (cameraConfiguration.OverlayTextSettings ?? (cameraConfiguration.OverlayTextSettings = new OverlayTextSettings(cameraName))).Clone();
        }

        public IEnumerable<IQuery> GetQueries(string cameraName)
        {
            CameraConfiguration cameraConfiguration;
            tryGetOrAddConfiguration(cameraName, out cameraConfiguration);
            // Unlike the settings getters, this returns the stored collection itself, so changes
            // to it reach the stored configuration. An empty list is stored when none exists.
            return cameraConfiguration.Queries ?? (cameraConfiguration.Queries = new List<IQuery>());
        }

        public IDictionary<string,IEnumerable<IQuery>> GetAllQueries()
        {
            // There is no lazy default here. A camera whose queries were never set appears with a
            // null value, for example one created only through GetPanomorphSettings.
            return _source.ToDictionary(k=>k.Key,v=>v.Value.Queries);
        }

        public void SetQueries(string cameraName, IEnumerable<IQuery> queries)
        {
            CameraConfiguration cameraConfiguration;
            tryGetOrAddConfiguration(cameraName, out cameraConfiguration);
            // The collection is stored as given, without a copy.
            cameraConfiguration.Queries = queries;
            IsModified = true;
        }

        public void SetPanomorphSettings(string cameraName, IImmervisionPanomorphSettings settings)
        {
            CameraConfiguration cameraConfiguration;
            tryGetOrAddConfiguration(cameraName, out cameraConfiguration);

            // The settings object is stored by reference, not cloned, so later changes by the
            // caller show up in the stored configuration.
            cameraConfiguration.Panomorph = settings;
            IsModified = true;
        }

        public void SetVideoBufferSettings(string cameraName, IVideoBufferSettings settings)
        {
            CameraConfiguration cameraConfiguration;
            tryGetOrAddConfiguration(cameraName, out cameraConfiguration);

            cameraConfiguration.VideoBuffer = settings;
            IsModified = true;
        }

        public void SetAlternativeViewSettings(string cameraName, Contracts.Configuration.Camera.IAlternativeViewSettings settings)
        {
            CameraConfiguration cameraConfiguration;
            tryGetOrAddConfiguration(cameraName, out cameraConfiguration);

            cameraConfiguration.AlternativeView = settings;
            IsModified = true;
        }

        public void SetPrivacyMaskSettings(string cameraName, IPrivacyMaskSettings settings)
        {
            CameraConfiguration cameraConfiguration;
            tryGetOrAddConfiguration(cameraName, out cameraConfiguration);

            // Clone is called on the argument, so settings must not be null. Later changes by the
            // caller do not reach the stored copy.
            cameraConfiguration.PrivacyMaskSettings = settings.Clone();
            IsModified = true;
        }

        public void SetOverlayTextSettings(string cameraName, IOverlayTextSettings settings)
        {
            CameraConfiguration cameraConfiguration;
            tryGetOrAddConfiguration(cameraName, out cameraConfiguration);

            cameraConfiguration.OverlayTextSettings = settings.Clone();
            IsModified = true;
        }

        public void Remove(string cameraName)
        {
            CameraConfiguration camera;
            // IsModified is raised even when the name was not present.
            _source.TryRemove(cameraName, out camera);
            IsModified = true;
        }

        /// <summary>
        /// Renames cameras by key; the renamed configuration replaces any entry under the target name.
        /// </summary>
        public void Replace(IDictionary<string,string> cameraNameMap)
        {
            // Each mapping is applied in the map's enumeration order. Source names that are absent
            // are skipped, and IsModified is not changed. For example, with {A→B} where both
            // exist, A's configuration is renamed to B and overwrites B's old configuration.
            cameraNameMap.ForEach(map =>
            {
                CameraConfiguration camera;
                if (_source.TryRemove(map.Key, out camera))
                {
                    camera.CameraName = map.Value;
                    _source[camera.CameraName] = camera;
                }
            });
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            foreach (var pair in _source)
            {
                // Only the name, panomorph and video buffer sections appear here.
                sb.AppendLine(String.Format("Camera - '{0}' Panomorph - '{1}', VideoBuffer - '{2}'", pair.Key, pair.Value.Panomorph, pair.Value.VideoBuffer));
            }

            return sb.ToString();
        }
        #endregion

        public override bool Equals(object obj)
        {
            var configurationStorage = obj as CameraConfigurationStorage;
            if (configurationStorage == null)
            {
                return false;
            }

            // Comparing counts first avoids the unordered comparison when sizes differ. That
            // comparison uses CameraConfiguration.Equals, which ignores Queries.
            if (configurationStorage._source.Count != _source.Count)
            {
                return false;
            }

            return configurationStorage._source.Values.CollectionEqualsWithoutOrder(_source.Values);
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(_source.Keys);
        }
        #endregion Methods

        #region Private Methods
        private void tryGetOrAddConfiguration(string cameraName, out CameraConfiguration cameraConfiguration)
        {
            // Another thread may add the same name between this lookup and TryAdd.
            if (!_source.TryGetValue(cameraName, out cameraConfiguration))
            {
                cameraConfiguration = new CameraConfiguration(cameraName);
                if (!_source.TryAdd(cameraName, cameraConfiguration))
                {
                    // If TryAdd loses that race, the instance that won is fetched instead. Every
                    // caller then works on the same stored configuration.
                    _source.TryGetValue(cameraName, out cameraConfiguration);
                }
            }
        }
        #endregion Private Methods
    }
}
