using System;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    /// <summary>
    /// Pinning of a parent or child marker.
    /// </summary>
    public enum PinnedState
    {
        /// <summary>
        /// Default value 0.
        /// </summary>
        UnPinned = 0,
        /// <summary>
        /// Parent is pinned.
        /// </summary>
        PinnedParent,
        /// <summary>
        /// Children are pinned.
        /// </summary>
        PinnedChildren
    }

    /// <summary>
    /// Marker tied to an equipment hierarchy.
    /// </summary>
    public interface IIpDeviceEquipmentMarker : IMarker
    {
        #region == Properties ==

        /// <summary>
        /// Name of the parent component.
        /// </summary>
        string ParentComponentName { get; }
        /// <summary>
        /// Setting it raises PinnedStateChanged.
        /// </summary>
        PinnedState PinnedState { get; set; }

        #endregion

        #region == Events ==
        /// <summary>
        /// Raised after PinnedState changes.
        /// </summary>
        event EventHandler PinnedStateChanged;
        #endregion
    }
}
