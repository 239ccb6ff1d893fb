/*
 * Contract for a widget that edits a search time range and reports each change as a bool paired
 * with a TimeRange.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments
{
    public interface IArchiveSearchRangeSelector : Widget.IWidget
    {
        event DRAREREX.Framework.Utility.KeyValueDataEventHandler<bool, DRAREREX.Framework.Utility.TimeRange> RangeChanged;
        bool UseTimelineRange { get; set; }
        void SetTimelineRange(DRAREREX.Framework.Utility.TimeRange timelineRange, bool isSelectedRange);
    }
}
