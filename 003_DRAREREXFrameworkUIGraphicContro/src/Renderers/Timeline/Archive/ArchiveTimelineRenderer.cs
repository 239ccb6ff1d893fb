using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.Utility;
using OpenTK.Graphics.OpenGL;
using FlagType = DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI.FlagType;
using SegmentTypeUI = DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI.SegmentTypeUI;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Timeline.Archive
{
    public class ArchiveTimelineRenderer : BaseTimelineRenderer, IArchiveTimelineRenderer
    {
        #region class fields

        private int _selectedTextureIdWithoutRecord;
        private int _selectedTextureIdArchive;
        private int _selectedTextureIdDetectorTriggering;
        private int _selectedTextureIdAlert;

        /// <summary>
        /// Icon ids for single flags, chosen by getTextureId from the flag type when
        /// IFlagUI.IsGroup is false.
        /// </summary>
        private int _textureFlagAlertId;
        private int _textureFlagWarningId;
        private int _textureFlagFalseId;
        private int _textureFlagUnclassifiedId;
        private int _textureFlagBookmarkId;
        private int _textureFlagBookmarkProtectedId;
        private int _textureFlagMqEventId;
        private int _textureFlagSliceId;

        /// <summary>
        /// Icon ids used when IsGroup is true; the single comment icon id is declared among them
        /// but is used like the other single-flag ids.
        /// </summary>
        private int _textureFlagAlertGroupId;
        private int _textureFlagWarningGroupId;
        private int _textureFlagFalseGroupId;
        private int _textureFlagUnclassifiedGroupId;
        private int _textureFlagBookmarkGroupId;
        private int _textureFlagCommentGroupId;
        private int _textureFlagCommentId;
        private int _textureFlagBookmarkProtectedGroupId;
        private int _textureFlagMqEventGroupId;
        private int _textureFlagSliceGroupId;

        /// <summary>
        /// Images drawn over selected flags by getSelectedBackgroundTextureId; several flag types
        /// share each of these, so there are fewer backgrounds than icons.
        /// </summary>
        private int _textureSelectedBackgroundFlagAlertId;
        private int _textureSelectedBackgroundFlagCommentId;
        private int _textureSelectedBackgroundFlagCommentGroupId;
        private int _textureSelectedBackgroundFlagBookmarkId;
        private int _textureSelectedBackgroundFlagMqEventId;
        private int _textureSelectedBackgroundFlagAlertGroupId;
        private int _textureSelectedBackgroundFlagBookmarkGroupId;
        private int _textureSelectedBackgroundFlagMqEventGroupId;

        private IArchiveTimelineStyle _style;

        #endregion

        #region constructor

        public ArchiveTimelineRenderer()
        {
        }

        #endregion

        #region implementation of IArchiveTimelineRenderer

        /// <summary>
        /// Draws everything except the cursor: tracks and flags only when at least one track has a
        /// positive Location and Width, and the selection in every case once the style checks pass.
        /// </summary>
        public void DrawBackground(IArchiveTimeline timeline)
        {
            if (IsDisposed || timeline.Style == null)
                return;

            Guard.ArgumentNotNull(timeline, "timeline");

            checkStyle(timeline.Style);

            // The cache is bound before tracks and flags draw from its textures.
            ImageCache.Bind();

            // The LINQ query is lazy, so the Location and Width filter runs again each time Any,
            // drawTracks and drawFlags enumerate it.
            var localTracks = from t in timeline.Tracks where t.Location > 0 && t.Width > 0 select t;
            if (localTracks.Any())
            {
                drawTracks(timeline, localTracks);
                drawFlags(timeline, localTracks);
            }
            drawSelection(timeline);
        }

        /// <summary>
        /// Draws only the cursor line, and nothing when the timeline is disabled or the cursor time
        /// lies outside the visible range.
        /// </summary>
        public void Draw(IArchiveTimeline timeline)
        {
            if (IsDisposed || timeline.Style == null)
                return;

            Guard.ArgumentNotNull(timeline, "timeline");

            if (!timeline.IsEnabled)
                return;

            if (!timeline.Range.IsInRange(timeline.CursorTime))
                return;

            checkStyle(timeline.Style);

            drawCursor(timeline);
        }

        /// <summary>
        /// Draws one horizontal line at the rounded CursorOffset, from TracksAreaBounds.Left to an
        /// x equal to TracksAreaBounds.Width. For example, Math.Round rounds halves to even, so an
        /// offset of 12.5 lands on row 12 and 13.5 on row 14.
        /// </summary>
        private void drawCursor(IArchiveTimeline timeline)
        {
            // Texturing is switched off so the line takes CursorColor instead of a bound texture,
            // and it is switched back on only if it was on before.
            bool is2DTextureEnabled = GL.IsEnabled(EnableCap.Texture2D);
            if (is2DTextureEnabled)
                GL.Disable(EnableCap.Texture2D);

            GL.Color3(timeline.Style.CursorColor);

            GL.Begin(PrimitiveType.Lines);
            {
                GL.Vertex2(timeline.TracksAreaBounds.Left, (int)Math.Round(timeline.CursorOffset));
                GL.Vertex2(timeline.TracksAreaBounds.Width, (int)Math.Round(timeline.CursorOffset));
            }
            GL.End();

            if (is2DTextureEnabled)
                GL.Enable(EnableCap.Texture2D);
        }

        protected override int GetSegmentTextureId(SegmentTypeUI segmentType, bool isTrackSelected)
        {
            int textureId = -1;

            if (isTrackSelected)
            {
                switch (segmentType)
                {
                    case (SegmentTypeUI.SEGMENT_TYPE_UI_WITHOUT_RECORD):
                        {
                            textureId = _selectedTextureIdWithoutRecord;
                        }
                        break;
                    case (SegmentTypeUI.SEGMENT_TYPE_UI_ARCHIVE_RECORD):
                        {
                            textureId = _selectedTextureIdArchive;
                        }
                        break;
                    case (SegmentTypeUI.SEGMENT_TYPE_UI_ALERT):
                        {
                            textureId = _selectedTextureIdAlert;
                        }
                        break;
                    case (SegmentTypeUI.SEGMENT_TYPE_UI_DETECTOR_TRIGGERRING):
                        {
                            textureId = _selectedTextureIdDetectorTriggering;
                        }
                        break;
                    default:
                        return -1;
                }
            }

            // Still -1 here only when the track is not selected, since every selected case either
            // assigns a field or has already returned.
            if (textureId == -1)
            {
                textureId = base.GetSegmentTextureId(segmentType, isTrackSelected);
            }

            return textureId;
        }

        /// <summary>
        /// Draws the segments through the base DrawTracks, with the rounded CurrentDateTimeOffset
        /// as the shift for segment positions.
        /// </summary>
        private void drawTracks(IArchiveTimeline timeline, IEnumerable<IArchiveTrackUi> tracks)
        {
            checkStyle(timeline.Style);

            int offset = MathHelper.Round(timeline.CurrentDateTimeOffset);
                // учитываем смещение линии курсора относительно начала траков для использования в качестве
            // смещения для текущего положения сегмента Ex

            int oldMinFilter;
            // The current minification filter is saved and set to Nearest, so segment textures are
            // sampled without blending neighbouring texels.
            GL.GetTexParameter(TextureTarget.Texture2D, GetTextureParameter.TextureMinFilter, out oldMinFilter);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int) TextureMinFilter.Nearest);
            try
            {
                DrawTracks(timeline.Style, tracks, timeline.SelectedTrackId, offset);
            }
            finally
            {
                // Restored in finally, so even if DrawTracks throws, later texture drawing keeps
                // the filter it had before.
                GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, oldMinFilter);
            }
        }

        /// <summary>
        /// Draws flag icons for each track, but only when the timeline range is a close one; wider
        /// ranges show no flags.
        /// </summary>
        private void drawFlags(IArchiveTimeline timeline, IEnumerable<IArchiveTrackUi> tracks)
        {
            if (!timeline.Range.IsCloseRange())
                return;

            // Opaque white is set so a colour left from earlier drawing does not tint the icon
            // textures.
            GL.Color4(1f, 1f, 1f, 1f);

            foreach (var track in tracks)
            {
                // Reassigned through the out parameter of each texture lookup, so it always
                // matches the image about to be drawn.
                int offset;

                // Selected flags are held back and drawn after every unselected flag of the same
                // track, so they end up on top within that track.
                var selectedFlags = new List<IFlagUI>(); // все выбранные флаги должны быть нарисованы поверх всех остальных
                foreach (var flag in track.Flags)
                {
                    if (flag.IsSelected)
                    {
                        selectedFlags.Add(flag);
                        continue;
                    }

                    int textureId = getTextureId(flag, timeline.Style, out offset);
                    drawFlag(track, flag, textureId, offset);
                }

                // Each selected flag gets its normal icon first and then its selected-background
                // image at the same position, so the background is drawn after the icon.
                foreach (var flag in selectedFlags)
                {
                    int textureId = getTextureId(flag, timeline.Style, out offset);
                    drawFlag(track, flag, textureId, offset);

                    textureId = getSelectedBackgroundTextureId(flag, timeline.Style, out offset);
                    drawFlag(track, flag, textureId, offset);
                }
            }
        }

        /// <summary>
        /// Maps a flag to its icon id by type and by IsGroup, and returns the matching top offset
        /// from the style. All nine comment sources share one comment icon. A type not listed makes
        /// Guard.ThrowValueNotSupported raise, so new FlagType values must be added here and in
        /// getSelectedBackgroundTextureId.
        /// </summary>
        private int getTextureId(IFlagUI flag, IArchiveTimelineStyle style, out int topOffset)
        {
            topOffset = flag.IsGroup ? style.GroupFlagTopOffset : style.FlagTopOffset;
            bool isGroup = flag.IsGroup;
            int textureId = -1;

            switch (flag.Type)
            {
                case (FlagType.FLAG_UI_ALERT):
                    {
                        textureId = isGroup ? _textureFlagAlertGroupId : _textureFlagAlertId;
                    }
                    break;
                case (FlagType.FLAG_UI_WARNING):
                    {
                        textureId = isGroup ? _textureFlagWarningGroupId : _textureFlagWarningId;
                    }
                    break;
                case (FlagType.FLAG_UI_FALSE):
                    {
                        textureId = isGroup ? _textureFlagFalseGroupId : _textureFlagFalseId;
                    }
                    break;
                case (FlagType.FLAG_UI_UNCLASSIFIED):
                    {
                        textureId = isGroup ? _textureFlagUnclassifiedGroupId : _textureFlagUnclassifiedId;
                    }
                    break;
                case (FlagType.FLAG_UI_BOOKMARK):
                    {
                        textureId = isGroup ? _textureFlagBookmarkGroupId : _textureFlagBookmarkId;
                    }
                    break;
                case (FlagType.FLAG_UI_BOOKMARK_PROTECTED):
                    {
                        textureId = isGroup ? _textureFlagBookmarkProtectedGroupId : _textureFlagBookmarkProtectedId;
                    }
                    break;
                case (FlagType.FLAG_UI_COMMENT):
                case (FlagType.FLAG_UI_COMMENT_FROM_CONTROLLER):
                case (FlagType.FLAG_UI_COMMENT_FROM_MARKSMEN):
                case (FlagType.FLAG_UI_COMMENT_FROM_OBJECT_CONTROLLER):
                case (FlagType.FLAG_UI_COMMENT_FROM_PERIMETER):
                case (FlagType.FLAG_UI_COMMENT_FROM_SERVER):
                case (FlagType.FLAG_UI_COMMENT_FROM_VIDEO_ANALYTICS_OPKS):
                case (FlagType.FLAG_UI_COMMENT_FROM_VIDEO_ANALYTICS_VA2):
                case (FlagType.FLAG_UI_COMMENT_FROM_VIDEO_ANALYTICS_VCA):
                    {
                        textureId = isGroup ? _textureFlagCommentGroupId : _textureFlagCommentId;
                    }
                    break;
                case (FlagType.FLAG_UI_SLICE_EVENT):
                    {
                        textureId = isGroup ? _textureFlagSliceGroupId : _textureFlagSliceId;
                    }
                    break;
                case (FlagType.FLAG_UI_MQ_EVENT):
                    {
                        textureId = isGroup ? _textureFlagMqEventGroupId : _textureFlagMqEventId;
                    }
                    break;
                default:
                    Guard.ThrowValueNotSupported(flag.Type, "flag.Type");
                    break;
            }

            return textureId;
        }

        /// <summary>
        /// Picks the selected-flag background. Alert, warning, false and unclassified share the
        /// alarm background, the two bookmark types share one, all comment sources share one, and
        /// slice events use the MQ event background. The top offset is chosen the same way as for
        /// the icon, so both images line up.
        /// </summary>
        private int getSelectedBackgroundTextureId(IFlagUI flag, IArchiveTimelineStyle style, out int topOffset)
        {
            topOffset = flag.IsGroup ? style.GroupFlagTopOffset : style.FlagTopOffset;
            bool isGroup = flag.IsGroup;
            int textureId = -1;

            switch (flag.Type)
            {
                case (FlagType.FLAG_UI_ALERT):
                case (FlagType.FLAG_UI_WARNING):
                case (FlagType.FLAG_UI_FALSE):
                case (FlagType.FLAG_UI_UNCLASSIFIED):
                    {
                        textureId = isGroup ? _textureSelectedBackgroundFlagAlertGroupId : _textureSelectedBackgroundFlagAlertId;
                    }
                    break;
                case (FlagType.FLAG_UI_BOOKMARK):
                case (FlagType.FLAG_UI_BOOKMARK_PROTECTED):
                    {
                        textureId = isGroup ? _textureSelectedBackgroundFlagBookmarkGroupId : _textureSelectedBackgroundFlagBookmarkId;
                    }
                    break;
                case (FlagType.FLAG_UI_COMMENT):
                case (FlagType.FLAG_UI_COMMENT_FROM_CONTROLLER):
                case (FlagType.FLAG_UI_COMMENT_FROM_MARKSMEN):
                case (FlagType.FLAG_UI_COMMENT_FROM_OBJECT_CONTROLLER):
                case (FlagType.FLAG_UI_COMMENT_FROM_PERIMETER):
                case (FlagType.FLAG_UI_COMMENT_FROM_SERVER):
                case (FlagType.FLAG_UI_COMMENT_FROM_VIDEO_ANALYTICS_OPKS):
                case (FlagType.FLAG_UI_COMMENT_FROM_VIDEO_ANALYTICS_VA2):
                case (FlagType.FLAG_UI_COMMENT_FROM_VIDEO_ANALYTICS_VCA):
                    {
                        textureId = isGroup ? _textureSelectedBackgroundFlagCommentGroupId : _textureSelectedBackgroundFlagCommentId;
                    }
                    break;
                case (FlagType.FLAG_UI_MQ_EVENT):
                case (FlagType.FLAG_UI_SLICE_EVENT):
                    {
                        textureId = isGroup ? _textureSelectedBackgroundFlagMqEventGroupId : _textureSelectedBackgroundFlagMqEventId;
                    }
                    break;
                default:
                    Guard.ThrowValueNotSupported(flag.Type, "flag.Type");
                    break;
            }

            return textureId;
        }

        /// <summary>
        /// Centres the image horizontally on track.Location and places its top at flag.Offset minus
        /// topOffset, rounded. For example, Location 100 with a 16-pixel-wide image gives x 92, and
        /// Offset 50.4 with topOffset 8 gives y 42.
        /// </summary>
        private void drawFlag(IArchiveTrackUi track, IFlagUI flag, int textureId, int topOffset)
        {
            var size = ImageCache.GetImageSize(textureId);
            ImageCache.Draw(textureId, new Rectangle(new Point(track.Location - size.Width / 2, (int)Math.Round(flag.Offset - topOffset)), size));
        }

        /// <summary>
        /// Draws the selection as a filled quad in SelectionColor, then its outline as four line
        /// segments in SelectionBorderColor. The right edge is at an x equal to
        /// SelectionBounds.Width, and texturing is enabled again at the end whatever its earlier
        /// state.
        /// </summary>
        private static void drawSelection(IArchiveTimeline timeline)
        {
            // A selection with a zero-length span draws nothing.
            if (timeline.Selection.Span.Ticks == 0)     // have a nothing selection
                return;

            GL.Disable(EnableCap.Texture2D);
            GL.Color4(timeline.Style.SelectionColor);
            GL.Begin(PrimitiveType.Quads);
            {
                GL.Vertex2(timeline.TracksAreaBounds.Left, timeline.SelectionBounds.Top);
                GL.Vertex2(timeline.SelectionBounds.Width, timeline.SelectionBounds.Top);
                GL.Vertex2(timeline.SelectionBounds.Width, timeline.SelectionBounds.Bottom);
                GL.Vertex2(timeline.TracksAreaBounds.Left, timeline.SelectionBounds.Bottom);
            }
            GL.End();

            GL.Color4(timeline.Style.SelectionBorderColor);
            GL.LineWidth(1);
            GL.Begin(PrimitiveType.Lines);
            {
                GL.Vertex2(timeline.TracksAreaBounds.Left, timeline.SelectionBounds.Top);
                GL.Vertex2(timeline.TracksAreaBounds.Left, timeline.SelectionBounds.Bottom);

                GL.Vertex2(timeline.TracksAreaBounds.Left, timeline.SelectionBounds.Bottom);
                GL.Vertex2(timeline.SelectionBounds.Width, timeline.SelectionBounds.Bottom);

                GL.Vertex2(timeline.SelectionBounds.Width, timeline.SelectionBounds.Bottom);
                GL.Vertex2(timeline.SelectionBounds.Width, timeline.SelectionBounds.Top);

                GL.Vertex2(timeline.SelectionBounds.Width, timeline.SelectionBounds.Top);
                GL.Vertex2(timeline.TracksAreaBounds.Left, timeline.SelectionBounds.Top);
            }
            GL.End();

            GL.Enable(EnableCap.Texture2D);
        }
        #endregion
        public override void InvalidateStyle()
        {
            _style = null;
            base.InvalidateStyle();
        }
        /// <summary>
        /// Runs only while ShouldImageListBeUpdated is set, and clears that flag at the end, so
        /// later calls return at once until it is set again. Images are reloaded only when no style
        /// is stored. CheckBaseStyle runs on every pass that gets past the first check, even when
        /// the stored style is kept.
        /// </summary>
        private void checkStyle(IArchiveTimelineStyle style)
        {
            if (IsDisposed || !ShouldImageListBeUpdated)
                return;

            if (_style == null && style != null)
            {
                _style = style;
                // The cache is emptied before the new images are added, so ids from the previous
                // style no longer refer to anything; every id field is therefore reassigned below
                // from the new style.
                ImageCache.Clear();

                ImageCache.Bind();
                _textureFlagAlertId = ImageCache.Add(_style.FlagAlarm);
                _textureFlagWarningId = ImageCache.Add(_style.FlagWarning);
                _textureFlagFalseId = ImageCache.Add(_style.FlagFalse);
                _textureFlagUnclassifiedId = ImageCache.Add(_style.FlagUnclassified);
                _textureFlagCommentId = ImageCache.Add(_style.FlagComment);
                _textureFlagBookmarkId = ImageCache.Add(_style.FlagBookmark);
                _textureFlagBookmarkProtectedId = ImageCache.Add(_style.FlagBookmarkProtected);
                _textureFlagMqEventId = ImageCache.Add(_style.FlagMqEvent);
                _textureFlagSliceId = ImageCache.Add(_style.FlagSliceEvent);
                _textureFlagAlertGroupId = ImageCache.Add(_style.FlagAlarmGroup);
                _textureFlagWarningGroupId = ImageCache.Add(_style.FlagWarningGroup);
                _textureFlagFalseGroupId = ImageCache.Add(_style.FlagFalseGroup);
                _textureFlagUnclassifiedGroupId = ImageCache.Add(_style.FlagUnclassifiedGroup);
                _textureFlagCommentGroupId = ImageCache.Add(_style.FlagCommentGroup);
                _textureFlagBookmarkGroupId = ImageCache.Add(_style.FlagBookmarkGroup);
                _textureFlagBookmarkProtectedGroupId = ImageCache.Add(_style.FlagBookmarkProtectedGroup);
                _textureFlagMqEventGroupId = ImageCache.Add(_style.FlagMqEventGroup);
                _textureFlagSliceGroupId = ImageCache.Add(_style.FlagSliceEventGroup);
                _textureSelectedBackgroundFlagAlertId = ImageCache.Add(_style.SelectedBackgroundFlagAlarm);
                _textureSelectedBackgroundFlagCommentId = ImageCache.Add(_style.SelectedBackgroundFlagComment);
                _textureSelectedBackgroundFlagBookmarkId = ImageCache.Add(_style.SelectedBackgroundFlagBookmark);
                _textureSelectedBackgroundFlagMqEventId = ImageCache.Add(_style.SelectedBackgroundFlagMqEvent);
                _textureSelectedBackgroundFlagAlertGroupId = ImageCache.Add(_style.SelectedBackgroundFlagAlarmGroup);
                _textureSelectedBackgroundFlagBookmarkGroupId = ImageCache.Add(_style.SelectedBackgroundFlagBookmarkGroup);
                _textureSelectedBackgroundFlagCommentGroupId = ImageCache.Add(_style.SelectedBackgroundFlagCommentGroup);
                _textureSelectedBackgroundFlagMqEventGroupId = ImageCache.Add(_style.SelectedBackgroundFlagMqEventGroup);
                _selectedTextureIdWithoutRecord = ImageCache.Add(_style.SelectedTrackWithoutRecord);
                _selectedTextureIdDetectorTriggering = ImageCache.Add(_style.SelectedTrackDetectorTriggering);
                _selectedTextureIdAlert = ImageCache.Add(_style.SelectedTrackAlert);
                _selectedTextureIdArchive = ImageCache.Add(_style.SelectedTrackArchive);
            }

            CheckBaseStyle(style);

            // Reset after the base style check so the loading work above is not repeated on every
            // frame.
            ShouldImageListBeUpdated = false;
        }
    }
}
