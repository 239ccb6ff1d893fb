/*
 * Settable camera flags: an Active and an Enabled flag for each of three detectors, plus
 * HasArchive.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo
{
    public interface ICameraRarelyChangedData
    {
        bool IsDegradationDetectorActive { get; set; }

        bool IsMovingDetectorActive { get; set; }
             
        bool IsReplaceDetectorActive { get; set; }

        bool IsDegradationDetectorEnabled { get; set; }

        bool IsMovingDetectorEnabled { get; set; }

        bool IsReplaceDetectorEnabled { get; set; }

        bool HasArchive { get; set; }
    }
}
