using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.Archive
{
    /// <summary>
    /// Style of archive timeline that appears under video channel
    /// </summary>
    [Serializable]
    public class ArchiveTimelineStyle : IArchiveTimelineStyle
    {
        #region Base images

        /// <summary>
        /// Image used to paint the back ground of an archive track
        /// </summary>
        public Bitmap SelectedTrackWithoutRecord { get; set; }

        /// <summary>
        /// Image used to paint the alert behind the archive track
        /// </summary>
        public Bitmap SelectedTrackAlert { get; set; }

        /// <summary>
        /// Image used to paint the detector behind the archive track
        /// </summary>
        public Bitmap SelectedTrackDetectorTriggering { get; set; }

        /// <summary>
        /// Image used to paint the archive behind the archive track
        /// </summary>
        public Bitmap SelectedTrackArchive { get; set; }

        /// <summary>
        /// Image used to paint the alert's flag on an archive track
        /// </summary>
        public Bitmap FlagAlarm { get; set; }

        /// <summary>
        /// Image used to paint the warning's flag on an archive track
        /// </summary>
        public Bitmap FlagWarning { get; set; }

        /// <summary>
        /// Image used to paint the false's flag on an archive track
        /// </summary>
        public Bitmap FlagFalse { get; set; }

        /// <summary>
        /// Image used to paint the unclassified marker on an archive track
        /// </summary>
        public Bitmap FlagUnclassified { get; set; }

        /// <summary>
        /// Image used to paint the comment's flag on an archive track
        /// </summary>
        public Bitmap FlagComment { get; set; }

        /// <summary>
        /// Image used to paint the bookmark's flag on an archive track
        /// </summary>
        public Bitmap FlagBookmark { get; set; }

        /// <summary>
        /// Image used to paint the protected bookmark's flag on an archive track
        /// </summary>
        public Bitmap FlagBookmarkProtected { get; set; }

        /// <summary>
        /// Image used to paint the MQ event's flag on an archive track
        /// </summary>
        public Bitmap FlagMqEvent { get; set; }

        /// <summary>
        /// Image used to paint the Slice event's flag on an archive track
        /// </summary>
        public Bitmap FlagSliceEvent { get; set; }

        /// <summary>
        /// Image used to paint the alert's group flag on an archive track
        /// </summary>
        public Bitmap FlagAlarmGroup { get; set; }

        /// <summary>
        /// Image used to paint the warning's group flag on an archive track
        /// </summary>
        public Bitmap FlagWarningGroup { get; set; }

        /// <summary>
        /// Image used to paint the return's flag on an archive track
        /// </summary>
        public Bitmap FlagFalseGroup { get; set; }

        /// <summary>
        /// Image used to paint the comment's group flag on an archive track
        /// </summary>
        public Bitmap FlagCommentGroup { get; set; }

        /// <summary> Image used to paint the unclasssified group flag </summary>
        public Bitmap FlagUnclassifiedGroup { get; set; }

        /// <summary>
        /// Image used to paint the bookmark's group flag on an archive track
        /// </summary>
        public Bitmap FlagBookmarkGroup { get; set; }

        /// <summary>
        /// Image used to paint the protected bookmark's  group flag on an archive track
        /// </summary>
        public Bitmap FlagBookmarkProtectedGroup { get; set; }

        /// <summary>
        /// Image used to paint the MQ event's group flag on an archive track
        /// </summary>
        public Bitmap FlagMqEventGroup { get; set; }

        /// <summary>
        /// Image used to paint the Slice event's group flag on an archive track
        /// </summary>
        public Bitmap FlagSliceEventGroup { get; set; }

        /// <summary>
        /// Image used to paint the background of selected alert 
        /// </summary>
        public Bitmap SelectedBackgroundFlagAlarm { get; set; }

        /// <summary>
        /// Image used to paint the background of selected bookmark 
        /// </summary>
        public Bitmap SelectedBackgroundFlagBookmark { get; set; }

        /// <summary>
        /// Image used to paint the background of selected MQ event 
        /// </summary>
        public Bitmap SelectedBackgroundFlagMqEvent { get; set; }

        /// <summary>
        /// Image used to paint the background of selected alert group
        /// </summary>
        public Bitmap SelectedBackgroundFlagAlarmGroup { get; set; }

        /// <summary>
        /// Image used to paint the background of selected comment group
        /// </summary>
        public Bitmap SelectedBackgroundFlagCommentGroup { get; set; }

        /// <summary>
        /// Image used to paint the background of selected bookmark group
        /// </summary>
        public Bitmap SelectedBackgroundFlagBookmarkGroup { get; set; }

        /// <summary>
        /// Image used to paint the background of selected MQ event group
        /// </summary>
        public Bitmap SelectedBackgroundFlagMqEventGroup { get; set; }

        /// <summary>
        /// Image used to paint the timeline behind the archive track
        /// </summary>
        public Bitmap WithoutRecord { get; set; }

        /// <summary>
        /// Image used to paint the archive behind the archive track
        /// </summary>
        public Bitmap Archive { get; set; }

        /// <summary>
        /// Image used to paint the detector behind the archive track
        /// </summary>
        public Bitmap DetectorTriggering { get; set; }

        /// <summary>
        /// Image used to paint the alert behind the archive track
        /// </summary>
        public Bitmap Alert { get; set; }

        #endregion


        /// <summary>
        /// Y Offset of slider
        /// </summary>
        public int SliderYOffset { get; set; }

        /// <summary>
        /// Selection color
        /// </summary>
        public Color SelectionColor { get; set; }

        /// <summary>
        /// Curson color
        /// </summary>
        public Color CursorColor { get; set; }

        /// <summary> Style of bookmark control</summary>
        public IPrimitiveStyle BookmarkTrackStyle { get; set; }

        /// <summary>
        /// Track title size
        /// </summary>
        public Size TrackTitleSize { get; set; }

        /// <summary>
        /// Selection border color
        /// </summary>
        public Color SelectionBorderColor { get; set; }

        /// <summary>
        /// ToolTip show delay
        /// </summary>
        public int InitialToolTipDelay { get; set; }

        /// <summary>
        /// Time before ToolTip hide after dissapearence of mouse from object
        /// </summary>
        public int HideToolTipDelay { get; set; }

        /// <summary> Зазор меджду вехом и нампилом</summary>
        public int FlagTopOffset { get; set; }

        /// <summary> Зазор меджду вехом и нампилом</summary>
        public int GroupFlagTopOffset { get; set; }

        /// <summary>
        /// Image used to paint the background of selected comment
        /// </summary>
        public Bitmap SelectedBackgroundFlagComment { get; set; }
    }
}
