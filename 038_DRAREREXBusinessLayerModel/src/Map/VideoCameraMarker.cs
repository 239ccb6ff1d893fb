/*
 * Models a video camera on the map: a marker with a field of view, immersion data, a video frame
 * arrangement and a video-on flag. Each object-valued property setter acts only on a real change,
 * then calls SetModified and raises its own event. The Change methods store a value silently.
 * Serialize writes a version first so that older immersion data can still be read. Equality and
 * hashing use only the base marker, the field of view and the immersion data.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using Axiom.Math;

namespace DRAREREX.BusinessLayer.Model.Map
{
    [Serializable]
    public class VideoCameraMarker : Marker, IVideoCameraMarker
    {
        /// <summary>
        /// Version written on save; stored data with version 0 is read through the older
        /// immersion-links branch in Serialize.
        /// </summary>
        private const int SERIALIZATION_VERSION = 1;

        private static string ENTRY_VERSION = GetVersionEntry(typeof(VideoCameraMarker));

        private const string ENTRY_FIELD_OF_VIEW = "field_of_view";
        private const string ENTRY_IMMERSION_DATA = "ImmersionData";
        private const string ENTRY_VIDEO_FRAME_ARRANGEMENT = "VideoFrameArrangement";
        private const string ENTRY_VIDEO_ON = "VideoOn";

        private const string ENTRY_IMMERSION_LINKS = "ImmersionLinks";

        public const string COMPONENT_TYPE = "VideoCamera";

        private VideoCameraFieldOfView _fieldOfView;
        private CameraVideoFrameArrangement _videoFrameArrangement;
        private VideoCameraImmersionData _immersionData;
        private bool _videoOn;

        public VideoCameraMarker(string componentName, Vector3 position, VideoCameraFieldOfView fieldOfView)
            : base(componentName, position)
        {
            // This goes through the property, so a non-null fieldOfView marks the new marker
            // modified. With no handlers attached yet, the event does nothing here.
            FieldOfView = fieldOfView;
            // After construction, ImmersionData holds a default-constructed object rather than
            // null.
            ResetImmersionData();
        }

        protected VideoCameraMarker(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override void Serialize(StreamingInfo info)
        {
            base.Serialize(info);
            // Passed by ref: when saving, 1 is written; when loading, it is replaced by the stored
            // number, which selects the branch below.
            int version = SERIALIZATION_VERSION;
            info.Serialize(ENTRY_VERSION, ref version);
            info.Serialize(ENTRY_FIELD_OF_VIEW, ref _fieldOfView);
            // Only when loading version-0 data: the links are read from their own entry, or null
            // if absent, and wrapped into a new immersion object whose other two parts are null.
            if (version == 0 && !info.IsSaving)
            {
                var immersionLinks = info.Info.TryGetValue<IEnumerable<ImmersionModePointsLink>>(ENTRY_IMMERSION_LINKS, () => null);
                _immersionData = new VideoCameraImmersionData(immersionLinks, null, null);
            }
            else
            {
                info.Serialize(ENTRY_IMMERSION_DATA, ref _immersionData);
            }
            info.Serialize(ENTRY_VIDEO_FRAME_ARRANGEMENT, ref _videoFrameArrangement);
            info.Serialize(ENTRY_VIDEO_ON, ref _videoOn);
        }

        public VideoCameraFieldOfView FieldOfView
        {
            get => _fieldOfView;
            set
            {
                // While the field is null, only a non-null value counts as a change; otherwise
                // Equals decides. Assigning an equal value therefore raises no event and leaves
                // the modified state alone.
                if (!(_fieldOfView?.Equals(value) ?? (value == null)))
                {
                    _fieldOfView = value;
                    SetModified();
                    FieldOfViewChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Устанавливает поле зрения без уведомления наблюдателей об изменении.
        /// </summary>
        public void ChangeFieldOfView(VideoCameraFieldOfView field)
        {
            _fieldOfView = field;
        }

        public VideoCameraImmersionData ImmersionData
        {
            get => _immersionData;
            set
            {
                if (!(_immersionData?.Equals(value) ?? (value == null)))
                {
                    _immersionData = value;
                    SetModified();
                    ImmersionDataChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Устанавливает иммерсию без уведомления наблюдателей об изменении.
        /// </summary>
        public void ChangeImmersionData(VideoCameraImmersionData data)
        {
            _immersionData = data;
        }

        public CameraVideoFrameArrangement VideoFrameArrangement
        {
            get => _videoFrameArrangement;
            set
            {
                if (!(_videoFrameArrangement?.Equals(value) ?? (value == null)))
                {
                    _videoFrameArrangement = value;
                    SetModified();
                    VideoFrameArrangementChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public bool VideoOn => _videoOn;

        /// <summary>
        /// There is no dedicated event here; the flag is handed to OnUpdated, so a caller can pass
        /// false.
        /// </summary>
        public void SetVideoOn(bool value, bool modified = true)
        {
            if (_videoOn != value)
            {
                _videoOn = value;
                OnUpdated(modified);
            }
        }

        public event EventHandler FieldOfViewChanged;

        public event EventHandler ImmersionDataChanged;

        public event EventHandler VideoFrameArrangementChanged;

        /// <summary>
        /// Метод Reset очищает иммерсию.
        /// </summary>
        public void ResetImmersionData()
        {
            ImmersionData = new VideoCameraImmersionData();
        }

        public override bool Equals(object obj)
        {
            var marker = obj as VideoCameraMarker;
            // ImmersionData is compared with the static Equals, which accepts null on either side.
            // VideoFrameArrangement and VideoOn take no part in equality.
            return marker != null && FieldOfView.Equals(marker.FieldOfView) && Equals(marker.ImmersionData, ImmersionData) && base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Combines the base hash, then the field of view, then the immersion data: the same
            // members that Equals compares.
            return HashCodeUtility.Hash(HashCodeUtility.Hash(base.GetHashCode(), FieldOfView), ImmersionData);
        }
    }
}
