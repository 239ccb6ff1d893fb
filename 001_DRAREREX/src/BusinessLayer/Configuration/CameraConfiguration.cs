namespace DRAREREX.BusinessLayer.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using DRAREREX.BusinessLayer.Configuration.SerializableObjects;
    using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
    using DRAREREX.BusinessLayer.Contracts.Configuration;
    using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
    using DRAREREX.Framework.Utility;
    using IAlternativeViewSettings = DRAREREX.BusinessLayer.Contracts.Configuration.Camera.IAlternativeViewSettings;
    using IPrivacyMaskSettings = DRAREREX.BusinessLayer.Contracts.Configuration.Camera.IPrivacyMaskSettings;

    /// <summary>
    /// Structure holding alternative settings for camera
    /// <remarks> If a class pretends to be serializable be so kind and see serialization note bellow </remarks>
    /// <para>Class shall not be modified! If class is modified this were serialization method (read note first)
    /// <see cref="GetObjectData"/> and all constructors <see cref="CameraConfiguration(SerializationInfo,StreamingContext)"/> shall also be modified </para>
    /// </summary>
    [Serializable]
    public class CameraConfiguration : SerializableObject
        {
            #region Constructors

            /// <summary>
            /// Creates a configuration with no settings; the storage fills each one lazily on first
            /// get.
            /// </summary>
            public CameraConfiguration(string key)
            {
                CameraName = key;
            }

            #endregion Constructors

            #region Serialization

            /// <summary>
            /// Serialization ctor to load previously serialized project.
            /// <remarks>Shall be overriden by descandant. Otherwise code shall be written that generate exception in the case of settings object is derived from this class.</remarks>
            /// </summary>
            /// <param name="info"></param>
            /// <param name="context"></param>
            protected CameraConfiguration(SerializationInfo info, StreamingContext context):base(info, context,VersionCheck.LESS_OR_EQUAL)
            {
                // The camera name key is mandatory; GetString throws if it is missing.
                CameraName = info.GetString(ENTRY_CAMERA_NAME);

                // Queries exist only from version 2; older data leaves Queries null.
                if (Version > 1)
                {
                    Queries = info.TryGetValue<IQuery[]>(ENTRY_QUERY_LIST_NAME);
                }

                // Video buffer exists only from version 3; older data leaves VideoBuffer null.
                if (Version > 2)
                {
                    VideoBuffer = info.TryGetValue<VideoBufferSettings>(ENTRY_VIDEO_BUFFER);
                }

                // Panomorph and alternative view are read at every version and stay null when
                // absent.
                Panomorph = info.TryGetValue<ImmervisionPanomorphSettings>(ENTRY_PANOMORPH);

                AlternativeView = info.TryGetValue<AlternativeViewSettings>(ENTRY_ALTERNATIVE_VIEW);

                // A missing privacy mask or overlay text gets a default object for this camera, so
                // after load these two are never null if the key is absent.
                PrivacyMaskSettings = info.TryGetValue<PrivacyMaskSettings>(ENTRY_PRIVACY_MASK, new PrivacyMaskSettings(CameraName));

                OverlayTextSettings = info.TryGetValue<OverlayTextSettings>(ENTRY_OVERLAY_TEXT, new OverlayTextSettings(CameraName));
            }

            /// <summary>
            /// The version key is prefixed with the class name so it does not clash with other
            /// objects sharing the same serialization info.
            /// </summary>
            protected override string GetVersionEntry()
            {
                return ENTRY_VERSION;
            }

            protected override int GetSerializationVersion()
            {
                return SERIALIZATION_VERSION;
            }

            #endregion Serialization

            #region Parameters
            /// <summary>
            /// Key to camera config
            /// </summary>
            public string CameraName { get; set; }

            /// <summary>
            /// Immervision settings storage
            /// </summary>
            public IImmervisionPanomorphSettings Panomorph { get; set; }

            /// <summary>
            /// Video Buffer settings
            /// </summary>
            public IVideoBufferSettings VideoBuffer { get; set; }

            /// <summary>
            /// Alternative View settings
            /// </summary>
            public IAlternativeViewSettings AlternativeView { get; set; }

            /// <summary>
            /// Privacy Mask settings
            /// </summary>
            public IPrivacyMaskSettings PrivacyMaskSettings { get; set; }

            /// <summary>
            /// Overlay Text settings
            /// </summary>
            public IOverlayTextSettings OverlayTextSettings { get; set; }


            /// <summary>
            /// Query collection
            /// </summary>
            public IEnumerable<IQuery> Queries { get; set; }
            #endregion Parameters

            #region Constants

            /// <summary>
            /// Raise this together with a new version branch in the deserialization constructor;
            /// LESS_OR_EQUAL rejects data newer than this value.
            /// </summary>
            private const int SERIALIZATION_VERSION = 3;

            /// <summary>
            /// Serialization key for Version.
            /// </summary>
            private const string ENTRY_VERSION = "KeyToCameraConfigMap.version";

            /// <summary>
            /// Serialization key for key.
            /// </summary>
            private const string ENTRY_CAMERA_NAME = "key";

            /// <summary>
            /// Serialization key for panomorph settings.
            /// </summary>
            private const string ENTRY_PANOMORPH = "panomorph";

            /// <summary>
            /// Serialization key for query list.
            /// </summary>
            private const string ENTRY_QUERY_LIST_NAME = "query_list_name";

            private const string ENTRY_VIDEO_BUFFER = "videoBuffer";
            private const string ENTRY_ALTERNATIVE_VIEW = "alternativeView";
            private const string ENTRY_PRIVACY_MASK = "privacyMask";
            private const string ENTRY_OVERLAY_TEXT = "overlayText";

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
                // Base writes the version entry first, which the deserialization constructor
                // depends on.
                base.GetObjectData(info, context);
                info.AddValue(ENTRY_CAMERA_NAME, CameraName);
                // Null settings are left out entirely; the reader turns a missing key back into
                // null or a default.
                if (Panomorph != null)
                {
                    info.AddValue(ENTRY_PANOMORPH, Panomorph);
                }
                if (VideoBuffer != null)
                {
                    info.AddValue(ENTRY_VIDEO_BUFFER, VideoBuffer);
                }
                if (Queries != null)
                {
                    // Stored as an array so the reader can ask for IQuery[].
                    info.AddValue(ENTRY_QUERY_LIST_NAME, Queries.ToArray());
                }
                if (AlternativeView != null)
                {
                    info.AddValue(ENTRY_ALTERNATIVE_VIEW, AlternativeView);
                }
                if (PrivacyMaskSettings != null)
                {
                    info.AddValue(ENTRY_PRIVACY_MASK, PrivacyMaskSettings);
                }
                if (OverlayTextSettings != null)
                {
                    info.AddValue(ENTRY_OVERLAY_TEXT, OverlayTextSettings);
                }
            }

            /// <summary>
            /// Null and other types are unequal; Queries are not compared, matching GetHashCode.
            /// </summary>
            public override bool Equals(object obj)
            {
                var settings = obj as CameraConfiguration;
                if (settings == null)
                {
                    return false;
                }

                // The privacy mask and overlay text checks try Equals from both sides, so they
                // hold if either object's Equals accepts the other.
                return settings.CameraName == CameraName
                    && Object.Equals(Panomorph, settings.Panomorph)
                    && Object.Equals(VideoBuffer, settings.VideoBuffer)
                    && Object.Equals(AlternativeView, settings.AlternativeView)
                    && (PrivacyMaskSettings == null && settings.PrivacyMaskSettings == null || (PrivacyMaskSettings != null && PrivacyMaskSettings.Equals(settings.PrivacyMaskSettings)) || (settings.PrivacyMaskSettings != null && settings.PrivacyMaskSettings.Equals(PrivacyMaskSettings)))
                    && (OverlayTextSettings == null && settings.OverlayTextSettings == null || (OverlayTextSettings != null && OverlayTextSettings.Equals(settings.OverlayTextSettings)) || (settings.OverlayTextSettings != null && settings.OverlayTextSettings.Equals(OverlayTextSettings)));
            }

            public override string ToString()
            {
                return String.Format("CameraName - '{0}' Panomorph - '{1}', VideoBuffer - '{2}', AlternativeView - '{3}', PrivacyMaskSettings - '{4}', OverlayTextSettings - '{5}'", 
                    CameraName, Panomorph, VideoBuffer, AlternativeView, PrivacyMaskSettings, OverlayTextSettings);
            }

            /// <summary>
            /// Must cover no field that Equals ignores; Queries are left out for that reason.
            /// </summary>
            public override int GetHashCode()
            {
                return HashCodeUtility.GetHashForObjects(CameraName, Panomorph, VideoBuffer, AlternativeView, PrivacyMaskSettings, OverlayTextSettings);
            }
            #endregion
        }
    }
