namespace DRAREREX.Framework.UI.GraphicControls.Timeline
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Linq;
    using global::System.Text;
    using global::System.Windows.Forms;
    using Contracts.GraphicControls;
    using Contracts.GraphicControls.Timeline;
    using Contracts.GraphicControls.Timeline.Archive;
    using Contracts.GraphicControls.Timeline.TrackUI;
    using Framework.BaseUtils;
    using Framework.Utility;
    using LocalizableResources;

    /// <summary>
    /// Keeps an archive timeline's tooltip in step with the pointer. On each mouse move it tries
    /// the selection area, then a flag, then segments, and shows the first match. If none match, or
    /// the pointer leaves, the tooltip is cleared. Style-driven settings are read at construction
    /// and again on each skin application. Dispose removes the three event subscriptions taken in
    /// the constructor. The static helpers cap title and text lengths and are public for other
    /// callers too.
    /// </summary>
    public class ToolTipManager : IDisposable
    {
        private const int MAX_TITLE_LENGTH_CHARS = 32;
        private const int MAX_TOOLTIP_TITLE_LENGTH_CHARS = 64;
        private const int MAX_TOOLTIP_TEXT_LENGTH_CHARS = 1024;
        private const int MAX_TOOLTIP_COUNT = 16;

        private readonly IArchiveTimeline _timeline;
        private int _flagWidth;

        public ToolTipManager(IArchiveTimeline timeline)
        {
            // Guard.ArgumentNotNull rejects a null timeline.
            _timeline = Guard.ArgumentNotNull(timeline, "timeline");

            setProperties();

            _timeline.MouseMove += timeline_MouseMove;
            _timeline.SkinApplied += timeline_SkinApplied;
            _timeline.MouseLeave += timeline_MouseLeave;
        }

        public void Dispose()
        {
            _timeline.MouseMove -= timeline_MouseMove;
            _timeline.SkinApplied -= timeline_SkinApplied;
            _timeline.MouseLeave -= timeline_MouseLeave;
        }

        public static String GetLimitedTitle(String title)
        {
            return StringHelper.GetLimitedString(title, MAX_TITLE_LENGTH_CHARS, true);
        }

        public static String GetLimitedTooltipTitle(String toolTipTitle)
        {
            return StringHelper.GetLimitedString(toolTipTitle, MAX_TOOLTIP_TITLE_LENGTH_CHARS, true);
        }

        public static String GetLimitedTooltipText(IEnumerable<String> items)
        {
            // Null or empty items are dropped before joining. At most MAX_TOOLTIP_COUNT lines are
            // joined, and the result is cut to MAX_TOOLTIP_TEXT_LENGTH_CHARS.
            return StringHelper.GetLimitedString(StringHelper.JoinToLimitedLines(items.Where(item => !item.IsNullOrEmpty()), MAX_TOOLTIP_COUNT), MAX_TOOLTIP_TEXT_LENGTH_CHARS, false);
        }

        private void timeline_SkinApplied(Object sender, EventArgs e)
        {
            setProperties();
        }

        private void setProperties()
        {
            // Without a style there are no widths or delays to copy, so the cached flag width and
            // the tooltip timings stay as they were.
            if (_timeline.Style is null)
            {
                return;
            }

            // The alarm flag image width is cached. It sets both the vertical hit extent of flags
            // and how far a track's hit zone reaches left.
            _flagWidth = _timeline.Style.FlagAlarm.Width;

            _timeline.ToolTipInfo.HideDelay = _timeline.Style.HideToolTipDelay;

            _timeline.ToolTipInfo.ShowTime = 50000;
        }

        private void timeline_MouseLeave(Object sender, EventArgs e)
        {
            setEmptyToolTip();
        }

        private void timeline_MouseMove(Object sender, MouseEventArgs e)
        {
            // Short-circuit order sets priority: selection beats flags, and flags beat segments on
            // the same pixel.
            if (trySetToolTipForSelection(e) ||
                trySetToolTipForFlag(e) ||
                trySetToolTipForSegments(e))
            {
                return;
            }

            setEmptyToolTip();
        }

        private Boolean trySetToolTipForSelection(MouseEventArgs e)
        {
            if (!isInSelectionArea(e.Y))
            {
                return false;
            }

            // The selection tooltip is instant, with no show or hide delay.
            updateToolTip(StringResources.Timeline_Selection_ToolTipTitle, buildSelectionToolTip(), true);

            return true;
        }

        private Boolean trySetToolTipForFlag(MouseEventArgs e)
        {
            if (!tryGetTrack(_timeline.Tracks, e.X, out IArchiveTrackUi track))
            {
                return false;
            }

            IFlagUI flag = getFlag(track, e.Y);

            if (flag is null)
            {
                return false;
            }

            // Need to delay before show ToolTip for avoid dead zone with ContextMenu
            updateToolTip(flag.ToolTipTitle, flag.ToolTipText);

            return true;
        }

        private Boolean trySetToolTipForSegments(MouseEventArgs e)
        {
            if (!tryGetTrack(_timeline.Tracks, e.X, out IArchiveTrackUi track))
            {
                return false;
            }

            List<ISegmentUI> segments = getSegments(track, e.Y);

            if (segments.Count == 0)
            {
                return false;
            }

            updateToolTip(getToolTipTitleForSegments(segments), getToolTipTextForSegments(segments));

            return true;
        }

        private Boolean tryGetTrack(IEnumerable<IArchiveTrackUi> tracks, Int32 x, out IArchiveTrackUi track)
        {
            track = getTrack(tracks, x);

            return track != null;
        }

        private static String getToolTipTextForSegments(IEnumerable<ISegmentUI> segments)
        {
            return GetLimitedTooltipText(segments.Select(segment => segment.ToolTipText));
        }

        private static String getToolTipTitleForSegments(List<ISegmentUI> segments)
        {
            // One segment shows its own title. Several share a generic group title, and their
            // texts are listed together.
            return segments.Count == 1
                ? segments.ElementAt(0).ToolTipTitle
                : StringResources.ArchiveTimeline_Segments_GroupTootipTitle;
        }

        private static List<ISegmentUI> getSegments(IArchiveTrackUi track, Int32 y)
        {
            // Only segments with a non-empty title qualify. The > -1 comparisons let y sit exactly
            // on Top or Bottom.
            return track.Segments.Where(segment => y - segment.Top > -1 && segment.Bottom - y > -1 && !segment.ToolTipTitle.IsNullOrEmpty()).ToList();
        }

        private IFlagUI getFlag(IArchiveTrackUi track, Int32 y)
        {
            // A flag spans flagWidth pixels vertically, starting FlagTopOffset above its Offset.
            // Bounds are inclusive, and the first matching flag wins.
            return track.Flags.FirstOrDefault(flag => ((Single)y).ArgumentInRangeInclusive(flag.Offset - _timeline.Style.FlagTopOffset, flag.Offset + _flagWidth - _timeline.Style.FlagTopOffset));
        }

        private IArchiveTrackUi getTrack(IEnumerable<IArchiveTrackUi> tracks, Int32 x)
        {
            // The hit zone extends half a flag width left of the track. For example, Location 100,
            // Width 20 and flagWidth 10 accept x from 95 to 120. Overlapping tracks resolve to the
            // first in order.
            return tracks.FirstOrDefault(track => x.ArgumentInRangeInclusive(track.Location - _flagWidth / 2, track.Location + track.Width));
        }

        private void updateToolTip(String tooltipTitle, String tooltipText, Boolean isInstant = false)
        {
            // Delays are applied before the title check, so even a cleared tooltip carries the
            // delay for this case.
            updateToolTipDelay(isInstant);

            // An empty title means nothing to show, so the tooltip is cleared instead of showing
            // text alone.
            if (String.IsNullOrEmpty(tooltipTitle))
            {
                setEmptyToolTip();
                return;
            }

            setToolTip(tooltipTitle, tooltipText);
        }

        private void updateToolTipDelay(Boolean isInstant)
        {
            // Instant mode zeroes both delays. Otherwise the style's delays are restored, undoing
            // an earlier instant setting.
            _timeline.ToolTipInfo.InitialDelay = isInstant ? 0 : _timeline.Style.InitialToolTipDelay;
            _timeline.ToolTipInfo.HideDelay = isInstant ? 0 : _timeline.Style.HideToolTipDelay;
        }

        private void setToolTip(String toolTipTitle, String toolTipText)
        {
            _timeline.ToolTipInfo.Title = toolTipTitle;
            _timeline.ToolTipInfo.Text = toolTipText;
        }

        private void setEmptyToolTip()
        {
            setToolTip(String.Empty, String.Empty);
        }

        private Boolean isInSelectionArea(Int32 y)
        {
            Rectangle selectionBounds = _timeline.SelectionBounds;

            return y.ArgumentInRangeInclusive(selectionBounds.Top, selectionBounds.Bottom);
        }

        private String buildSelectionToolTip()
        {
            // Produces four lines: start label, begin time, end label, end time. The last line has
            // no trailing newline.
            return new StringBuilder().AppendLine(StringResources.Timeline_Selection_ToolTipText_Start)
                                      .AppendLine(_timeline.Selection.Begin.GetShortDateLongTimePreview())
                                      .AppendLine(StringResources.Timeline_Selection_ToolTipText_End)
                                      .Append(_timeline.Selection.End.GetShortDateLongTimePreview()).ToString();
        }
    }
}
