using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;

namespace DRAREREX.BusinessLayer.Utility;

public static class CameraStreamResolutionExtensions
{
    public static EStream ToEStream(this CameraStreamResolution streamResolution)
    {
        switch (streamResolution)
        {
            case CameraStreamResolution.High:
                return EStream.Low;
            case CameraStreamResolution.Low:
                return EStream.High;
            default:
                // Any value other than High and Low maps to Auto.
                return EStream.Auto;
        }
    }
}
