/*
 * Serves as the abstract base for equipment markers bound to a camera name, with a pinned state
 * that decides whether the title is shown. Changing the pinned state raises PinnedStateChanged and
 * marks the marker modified. The state is serialized as four separate entries and rebuilt in the
 * deserialization constructor, and it also takes part in equality, hashing and Revert.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map
{
    public abstract class IpDeviceEquipmentMarker : Marker, IIpDeviceEquipmentMarker
    {
        #region private constant fields
        private const string ENTRY_CAMERA_NAME = "cameraName";
        private const string ENTRY_PINNED_TO_COMPONENT_NAME = "pinnedTo";
        private const string ENTRY_PINNED_TO_EDGE = "pinnedToEdge";
        private const string ENTRY_DISTANCE = "distance";
        private const string ENTRY_PIN_TO_CAMERA_INDEX = "pinToCameraIndex";
        #endregion

        #region private fields
        private PinnedState _pinnedState;
        #endregion

        #region public properties
        public string CameraName { get; private set; }

        public PinnedState PinnedState
        {
            get { return _pinnedState; }
            set
            {
                // Null is normalized to PinnedState.Unpinned, so this setter never stores null.
                if (value == null) value = PinnedState.Unpinned;

                // An equal state changes nothing and raises no event.
                if (!_pinnedState.Equals(value))
                {
                    _pinnedState = value;
                    // The title shows only while the marker is unpinned. The field and the title
                    // are updated before the event fires, so handlers see the new state.
                    DisplayTitle = !_pinnedState.IsPinned;
                    onPinnedStateChanged();
                    SetModified();
                }
            }
        }
        #endregion

        #region events
        public event EventHandler PinnedStateChanged;
        #endregion

        #region ctor

        protected IpDeviceEquipmentMarker(string componentName, string componentType, string cameraName)
            : base(componentName, componentType, PointF.Empty)
        {
            // The entry key doubles as the argument name given to Guard.ArgumentNotNull. The
            // marker starts unpinned, with its title shown, at PointF.Empty.
            CameraName = Guard.ArgumentNotNull(cameraName, ENTRY_CAMERA_NAME);
            DisplayTitle = true;
            _pinnedState = PinnedState.Unpinned;
        }

        protected IpDeviceEquipmentMarker(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info == null)
                return;

            CameraName = info.GetString(ENTRY_CAMERA_NAME);
            string pinnedTo = info.GetString(ENTRY_PINNED_TO_COMPONENT_NAME);
            var pinnedToEdge = info.GetValue<PinEdge>(ENTRY_PINNED_TO_EDGE);
            int distance = info.GetInt32(ENTRY_DISTANCE);
            int pinToCameraIndex = info.GetInt32(ENTRY_PIN_TO_CAMERA_INDEX);
            // Rebuilds the state from the four entries that GetObjectData writes, and the camera
            // index is set through the initializer.
            _pinnedState = new PinnedState(pinnedTo, pinnedToEdge, distance) { PinToCameraIndex = pinToCameraIndex };
            // The field is set directly, so the title rule is applied here without raising
            // PinnedStateChanged or calling SetModified.
            DisplayTitle = !_pinnedState.IsPinned;
        }
        #endregion

        #region public methods
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue<string>(ENTRY_CAMERA_NAME, CameraName);
            info.AddValue<string>(ENTRY_PINNED_TO_COMPONENT_NAME, _pinnedState.PinnedTo);
            info.AddValue<PinEdge>(ENTRY_PINNED_TO_EDGE, _pinnedState.PinnedToEdge);
            info.AddValue<int>(ENTRY_DISTANCE, _pinnedState.Distance);
            info.AddValue<int>(ENTRY_PIN_TO_CAMERA_INDEX, _pinnedState.PinToCameraIndex);
        }

        public override bool Equals(object obj)
        {
            // The type test also accepts any subclass.
            if (obj == null || !(obj is IpDeviceEquipmentMarker)) return false;

            var marker = obj as IpDeviceEquipmentMarker;

            // Camera names are compared case-insensitively and pinned states with the == operator,
            // and base equality is checked last.
            return CameraName.Equals(marker.CameraName, StringComparison.OrdinalIgnoreCase) &&
                _pinnedState == marker.PinnedState &&
                    base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // The camera name is hashed with the OrdinalIgnoreCase comparison Equals uses.
            int cameraNameHash = CameraName == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(CameraName);
            return HashCodeUtility.Hash(HashCodeUtility.Hash(base.GetHashCode(), cameraNameHash), PinnedState);
        }

        public override void Revert()
        {
            // Goes through the PinnedState setter, so a saved state that differs raises
            // PinnedStateChanged and calls SetModified. Without a base state, only the base part
            // is reverted.
            if (BaseState != null)
            {
                var markerState = (IpDeviceEquipmentMarker)BaseState;
                PinnedState = markerState.PinnedState;
            }

            base.Revert();
        }
        #endregion

        #region private methods
        private void onPinnedStateChanged()
        {
            // Copying the delegate first stops an unsubscribe on another thread from nulling it
            // between the check and the call.
            EventHandler handler = PinnedStateChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
