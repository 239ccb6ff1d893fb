/*
 * Style settings for the alert selector view: sixteen string properties, each naming the image for
 * one detector state or type, including an entry for unknown detectors. Every property is
 * read-write, so a style can be filled in after construction.
 */
namespace DRAREREX.System.Video.Contracts.Controls.AlertSelector
{
    public interface IAlertSelectorViewStyle
    {
        string BackgroundChangedDetectorImage { get; set; }
        string BlindedDetectorImage { get; set; }
        string ClosedDetectorImage { get; set; }
        string CrossOneLineDetectorImage { get; set; }
        string DisconnectedDetectorImage { get; set; }
        string LongInZoneDetectorImage { get; set; }
        string LostObjectDetectorImage { get; set; }
        string LyingManDetectorImage { get; set; }
        string MotionDetectedDetectorImage { get; set; }
        string MoveInZoneDetectorImage { get; set; }
        string RunningManDetectorImage { get; set; }
        string ShiftedDetectorImage { get; set; }
        string StopInZoneDetectorImage { get; set; }
        string SuspectSituationDetectorImage { get; set; }
        string UnfocusedDetectorImage { get; set; }
        string UnknownDetectorImage { get; set; }
    }
}
