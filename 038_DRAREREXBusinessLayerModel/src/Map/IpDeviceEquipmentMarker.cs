/*
 * Abstract base for markers of equipment attached to an IP device, holding the parent component's
 * name and a pinned state. On each change of pinned state the title is hidden for pinned markers
 * and shown otherwise, PinnedStateChanged is raised and the marker is flagged modified. Serialize
 * uses the same calls for saving and loading and recomputes the title flag after a load. Equality
 * and hashing combine the parent name, ignoring case, with the pinned state and the base marker's
 * equality.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.Model.Map
{
    public abstract class IpDeviceEquipmentMarker : Marker, IIpDeviceEquipmentMarker
    {
        private const string ENTRY_PARENT_COMPONENT_NAME = "parent_component_name";
        private const string ENTRY_PINNED_TO_COMPONENT_NAME = "pinnedTo";
        private const string ENTRY_PINNED_TO_EDGE = "pinnedToEdge";
        private const string ENTRY_DISTANCE = "distance";
        private const string ENTRY_PIN_TO_CAMERA_INDEX = "pinToCameraIndex";

        #region Protected constructors

        /// <summary>
        /// New markers start at the zero vector with the title shown; Guard rejects a null parent
        /// name.
        /// </summary>
        protected IpDeviceEquipmentMarker(string componentName, string parentComponentName) : base(componentName, Axiom.Math.Vector3.Zero)
        {
            ParentComponentName = Guard.ArgumentNotNull(parentComponentName, nameof(parentComponentName));
            DisplayTitle = true;
        }

        protected IpDeviceEquipmentMarker(SerializationInfo info, StreamingContext context)
          : base(info, context) { }

        #endregion
        #region Protected methods

        protected override void Serialize(StreamingInfo info)
        {
            base.Serialize(info);

            // The result is assigned back, so the same line serves both saving and loading.
            ParentComponentName = info.SerializeProperty(ENTRY_PARENT_COMPONENT_NAME, ParentComponentName);
            // The pinned-state fields are read or written in place on the object currently held in
            // _pinnedState.
            info.Serialize(ENTRY_PINNED_TO_COMPONENT_NAME, ref _pinnedState.PinnedTo);
            info.Serialize(ENTRY_PINNED_TO_EDGE, ref _pinnedState.PinnedToEdge);
            info.Serialize(ENTRY_DISTANCE, ref _pinnedState.Distance);
            info.Serialize(ENTRY_PIN_TO_CAMERA_INDEX, ref _pinnedState.PinToCameraIndex);

            // After a load the title flag is derived again from the restored pinned state,
            // matching what the setter does.
            if (!info.IsSaving)
                DisplayTitle = !_pinnedState.IsPinned;
        }

        #endregion
        public string ParentComponentName { get; private set; }

        PinnedState _pinnedState = PinnedState.Unpinned;
        public PinnedState PinnedState
        {
            get { return _pinnedState; }
            set
            {
                // Null is turned into Unpinned, so this setter never stores null.
                if (value == null)
                    value = PinnedState.Unpinned;

                if (_pinnedState.Equals(value))
                    return;

                _pinnedState = value;

                // The title flag is updated before the event is raised, and the event before
                // SetModified, so handlers already see the new title state.
                DisplayTitle = !_pinnedState.IsPinned;

                onPinnedStateChanged();
                SetModified();
            }
        }

        public event EventHandler PinnedStateChanged;


        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is IpDeviceEquipmentMarker))
                return false;

            var other = obj as IpDeviceEquipmentMarker;

            // Parent names are compared ignoring case, so "Cam1" and "CAM1" match, while pinned
            // states are compared with ==.
            return ParentComponentName.Equals(other.ParentComponentName, StringComparison.OrdinalIgnoreCase)
                && PinnedState == other.PinnedState
                && base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // The parent name is hashed with the OrdinalIgnoreCase comparison Equals uses.
            int parentNameHash = ParentComponentName == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(ParentComponentName);
            return HashCodeUtility.Hash(HashCodeUtility.Hash(base.GetHashCode(), parentNameHash), PinnedState);
        }

        private void onPinnedStateChanged()
        {
            CallHelper.Call(this, PinnedStateChanged);
        }
    }
}
