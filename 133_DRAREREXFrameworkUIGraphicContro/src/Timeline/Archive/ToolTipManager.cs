/*
 * Drives the archive timeline's tooltip from the mouse position. The constructor copies tooltip
 * delays from the timeline style and subscribes to MouseMove, SkinApplied and MouseLeave; Dispose
 * unsubscribes all three. On each move it finds the track under X, then looks for a flag under Y
 * on that track, and falls back to the titled segments under Y only when no flag is hit. An empty
 * title clears the tooltip. The flag width is cached from the style and refreshed whenever a skin
 * is applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.UI.GraphicControls.Timeline;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.Archive
{
    public class ToolTipManager : IDisposable
    {
        #region Fields

        private readonly IArchiveTimeline _timeline;
        /// <summary>
        /// The cached width of the alarm flag, used to widen the hit ranges in getTrack and
        /// getFlag. It stays 0 until a style is available.
        /// </summary>
        private int _flagWidth;

        #endregion

        #region EventHandlers

        private void timeline_SkinApplied(object sender, EventArgs e)
        {
            setProperties();
        }

        #endregion

        #region ListenerMethods

        private void setProperties()
        {
            // With no style yet, the previous values are kept; a later SkinApplied event calls
            // this again.
            if(_timeline.Style == null)
            {
                return;
            }

            _flagWidth = _timeline.Style.FlagAlarm.Width;
            _timeline.ToolTipInfo.InitialDelay = _timeline.Style.InitialToolTipDelay;
            _timeline.ToolTipInfo.HideDelay = _timeline.Style.HideToolTipDelay;
            // The show time is fixed here rather than taken from the style.
            _timeline.ToolTipInfo.ShowTime = 50000;
        }

        private void timeline_MouseLeave(object sender, EventArgs e)
        {
            setEmptyToolTip();
        }

        private void timeline_MouseMove(object sender, MouseEventArgs e)
        {
            string toolTipTitle = string.Empty;
            string toolTipText = string.Empty;

            IArchiveTrackUi track = getTrack(_timeline.Tracks, e.X);

            if (track != null)
            {
                IFlagUI flag = getFlag(track, e.Y);

                if (flag != null)
                {
                    toolTipTitle = flag.ToolTipTitle;
                    toolTipText = flag.ToolTipText;
                }
                else
                {
                    // Segments without a title are ignored entirely, even if they have tooltip
                    // text.
                    var segments = getSegments(track, e.Y).Where(segment => !string.IsNullOrEmpty(segment.ToolTipTitle));

                    if (segments.Any())
                    {
                        toolTipText = getToolTipTextForSegments(segments);
                        toolTipTitle = getToolTipTitleForSegments(segments);
                    }
                }
            }

            // A tooltip with text but no title is cleared rather than shown.
            if (string.IsNullOrEmpty(toolTipTitle))
            {
                setEmptyToolTip();
            }
            else
            {
                setToolTip(toolTipTitle, toolTipText);
            }
        }

        private static string getToolTipTextForSegments(IEnumerable<ISegmentUI> segments)
        {
            // Takes at most 10 segment texts, one per line, and skips segments with empty text.
            // With 12 segments, the first 10 texts are joined and the ellipsis label is appended
            // because 12 > 10.
            const int maxSegments = 10;
            string textForSegmentsTooltip = string.Empty;
            
            foreach (ISegmentUI segment in segments.Take(maxSegments))
            {
                if (!string.IsNullOrEmpty(segment.ToolTipText))
                {
                    textForSegmentsTooltip += segment.ToolTipText;
                    textForSegmentsTooltip += Environment.NewLine;
                }
            }
            
            if (segments.Count() > maxSegments)
            {
                textForSegmentsTooltip += StringResources.Label_Ellipsis;
            }
            return textForSegmentsTooltip;
        }

        private static string getToolTipTitleForSegments(IEnumerable<ISegmentUI> segments)
        {
            string toolTipTitle;
            
            // A single segment shows its own title; two or more share the group title.
            if (segments.Count() == 1)
            {
                toolTipTitle = segments.ElementAt(0).ToolTipTitle;
            }
            else
            {
                toolTipTitle = StringResources.ArchiveTimeline_Segments_GroupTootipTitle;
            }
            return toolTipTitle;
        }
        
        private void setEmptyToolTip()
        {
            setToolTip(string.Empty, string.Empty);
        }

        private IFlagUI getFlag(IArchiveTrackUi track, int y)
        {
            // The first flag whose vertical band contains y wins, with both ends inclusive. For
            // example, Offset 100, FlagTopOffset 5 and a flag width of 16 give the range 95 to
            // 111.
            return track.Flags
                .FirstOrDefault(flag => MathHelper.ArgumentInRangeInclusive(y, flag.Offset - _timeline.Style.FlagTopOffset, flag.Offset + _flagWidth -  _timeline.Style.FlagTopOffset));
        }

        private static IEnumerable<ISegmentUI> getSegments(IArchiveTrackUi track, int y)
        {
            // The two conditions mean Top <= y <= Bottom, both inclusive on integers. ToList
            // materialises the result once, so the repeated Any, Count and Take calls do not
            // re-filter the source.
            return track.SegmentsOptimizedForDrawing
                .Where(segment => y - segment.Top > -1 && segment.Bottom - y > -1).ToList();
        }

        private void setToolTip(string toolTipTitle, string toolTipText)
        {
            _timeline.ToolTipInfo.Title = toolTipTitle;
            _timeline.ToolTipInfo.Text = toolTipText;
        }

        private IArchiveTrackUi getTrack(IEnumerable<IArchiveTrackUi> tracks, int x)
        {
            // The first track whose horizontal range contains x wins. The range extends half a
            // flag width to the left of the track start. For example, Location 200, Width 50 and a
            // flag width of 16 give 192 to 250.
            return tracks.FirstOrDefault(track =>
                                         MathHelper.ArgumentInRangeInclusive(
                                             x, track.Location - (_flagWidth/2), track.Location + track.Width));
        }

        #endregion

        #region PublicMethods

        public ToolTipManager(IArchiveTimeline timeline)
        {
            _timeline = Guard.ArgumentNotNull(timeline, "timeline");

            // Properties are applied once up front; if no style exists yet, they are applied on
            // the next SkinApplied event.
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

        #endregion
    }
}
