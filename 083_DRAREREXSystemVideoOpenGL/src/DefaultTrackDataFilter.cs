/*
 * Pass-through track filter: every Show flag is true and every Should…Displayed check returns true
 * whatever its argument, so nothing is hidden. TrackDataFilter keeps one static instance of it as
 * the initial SearchFilter.
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.System.Video.Contracts.Model;
using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;

namespace DRAREREX.System.Video.OpenGL
{
    public class DefaultTrackDataFilter : ITrackDataFilter
    {
        public bool ShowAll => true;

        public bool ShowAlerts => true;

        public bool ShowDetectorEvents => true;

        public bool ShowFragments => true;

        public bool ShouldDetectorEventBeDisplayed(ITimelineTrackDetectorTriggeringData data)
        {
            return true;
        }

        public bool ShouldFragmentPositionBeDisplayed(SeekPosition? position = null)
        {
            return true;
        }

        public bool ShouldAlertEventBeDisplayed(ITimelineTrackAlertEventData alertEventData)
        {
            return true;
        }
    }
}
