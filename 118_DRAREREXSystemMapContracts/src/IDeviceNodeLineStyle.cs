/*
 * Computes the background colour and width of a line from a given device node entity.
 */
using Axiom.Core;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.Contracts
{
    public interface IDeviceNodeLineStyle
    {
        ColorEx GetBackgroundColor(IDeviceNodeMarkerEntity deviceNode);
        float GetWidth(IDeviceNodeMarkerEntity deviceNode);
    }
}
