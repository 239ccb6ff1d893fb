/*
 * Style for one device node segment: the material is chosen per segment, plus a read-only
 * processing type and icon name.
 */
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.Contracts
{
    public interface IDeviceNodeMarkerSegmentStyle
    {
        string GetMaterialName(IDeviceNodeMarkerSegmentEntity segment);
        ProcessingType ProcessingType { get; }
        string IconName { get; }
    }
}
