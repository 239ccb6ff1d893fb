/*
 * An IP device equipment marker that also carries settable visual keys and raises Updated.
 */
using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    public partial interface IDeviceNodeMarker : IIpDeviceEquipmentMarker
    {
        #region == Events ==

        event EventHandler Updated;

        #endregion
        IEnumerable<string> VisualKeys { get; set; }
    }
}
