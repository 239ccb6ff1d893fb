/*
 * Device node style that adds segment styles keyed by string and a settable icon name to the IP
 * device equipment marker style.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.Contracts
{
    public interface IDeviceNodeMarkerStyle : IIpDeviceEquipmentMarkerStyle<IDeviceNodeMarkerEntity>
    {
        Dictionary<string, IDeviceNodeMarkerSegmentStyle> Segments { get; }
        string IconName { get; set; }
    }
}
