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
                return EStream.Substream;
            case CameraStreamResolution.Low:
                return EStream.Mainstream;
            default:
                // Any value other than High and Low maps to Other.
                return EStream.Other;
        }
    }
}
