/*
 * Maps the camera stream resolution setting to the monitor stream choice, so High and Low pick
 * those streams and every other setting leaves the choice automatic.
 */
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
                return EStream.High;
            case CameraStreamResolution.Low:
                return EStream.Low;
            default:
                // Any value other than High and Low maps to Auto.
                return EStream.Auto;
        }
    }
}
