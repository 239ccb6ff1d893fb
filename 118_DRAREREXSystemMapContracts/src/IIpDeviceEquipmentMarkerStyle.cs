/*
 * Marker entity style that adds separate bounding area outlines, as point arrays, for the pinned
 * and unpinned states.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.Contracts
{
    public interface IIpDeviceEquipmentMarkerStyle<T> : IMarkerEntityStyle<T> where T : class, IMarkerEntity<IMarker>
    {
        Point[] PinnedStateBoundingAreaVertices { get; set; }
        Point[] UnpinnedStateBoundingAreaVertices { get; set; }
    }
}
