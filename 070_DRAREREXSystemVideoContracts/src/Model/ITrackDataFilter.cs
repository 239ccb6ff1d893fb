/*
 * Declares a filter for what a track shows. It has flags for all content, alerts, detector events
 * and fragments, and checks for single detector events, alert events and fragment positions.
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;
using DRAREREX.Framework.UI.Contracts.Archive.Data;

namespace DRAREREX.System.Video.Contracts.Model
{
    public interface ITrackDataFilter
    {
        bool ShowAll { get; }
        bool ShowAlerts { get; }
        bool ShowDetectorEvents { get; }
        bool ShowFragments { get; }

        bool ShouldDetectorEventBeDisplayed(ITimelineTrackDetectorTriggeringData data);
        bool ShouldAlertEventBeDisplayed(ITimelineTrackAlertEventData alertEventData);
        /// <summary>
        /// The position is optional and defaults to null.
        /// </summary>
        bool ShouldFragmentPositionBeDisplayed(SeekPosition? position = null);
    }
}
