/*
 * Contract deciding which timeline data is shown: flags for all data, alerts, detector events and
 * fragments, plus checks for a detector event, an alert event or a fragment position.
 */
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.Utility;
using BusinessLogic = garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.Contracts.Model
{
    public interface ITrackDataChecker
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
        bool ShoudFragmentPositionBeDisplayed(BusinessLogic.SeekPosition? position = null);
    }
}
