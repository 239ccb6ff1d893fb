/*
 * A map marker for equipment under a parent component, with a settable pinned state and an event
 * raised when that state changes.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    public interface IIpDeviceEquipmentMarker : IMarker
    {
        #region == Properties ==

        string ParentComponentName { get; }
        PinnedState PinnedState { get; set; }

        #endregion

        #region == Events ==
        event EventHandler PinnedStateChanged;
        #endregion
    }
}
