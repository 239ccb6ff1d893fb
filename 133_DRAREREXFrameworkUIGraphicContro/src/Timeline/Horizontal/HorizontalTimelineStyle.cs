using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Horizontal;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Utility.Theme;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.Horizontal
{
    /// <summary> Style of timeline that appears under video channel</summary>
    [Serializable]
    public class HorizontalTimelineStyle : IHorizontalTimelineStyle
    {		
        /// <summary>Offset of the selection change button from the bottom edge of timeline</summary>
		public int SelectionChangeButtonBottomOffset { get; set; }

        /// <summary>Segment Y-offset</summary>
        public int SegmentYOffset { get; set; }

        /// <summary>Segment height</summary>
        public int SegmentHeight { get; set; }

        /// <summary>Selection color</summary>
        public Color SelectionColor { get; set; }

        /// <summary>Selection border color</summary>
        public Color SelectionBorderColor { get; set; }

        /// <summary>Params of font used on the controlls</summary>
        public DRAREREX.Framework.UI.Utility.Theme.ThemeColoredFont FontParams { get; set; }



        /// <summary> Image used to paint the alert's segment </summary>
        public string AlertSegmentImage { get; set; }


        /// <summary> Style of bookmark control</summary>
        public IPrimitiveStyle BookmarkTrackStyle { get; set; }

        /// <summary> Image used to paint the detector's segment </summary>
        public string DetectorSegmentImage { get; set; }

        /// <summary> Image used to paint the out of border segment </summary>
        public string OutOfBorderSegmentImage { get; set; }

        /// <summary> Image used to paint the archive segment </summary>
        public string ArchiveSegmentImage { get; set; }

        /// <summary>Export image</summary>
        public string TimePointImage { get; set; }

        /// <summary>Additional image</summary>
        public string AdditionalTimePointImage { get; set; }

        /// <summary>Archive hole in minutes image</summary>
        public string ArchiveHoleInMinutesImage { get; set; }

        /// <summary>Archive hole in hours image</summary>
        public string ArchiveHoleInHoursImage { get; set; }

        /// <summary>Archive hole in days image</summary>
        public string ArchiveHoleInDaysImage { get; set; }

        /// <summary>Padding between image and text</summary>
        public Padding HoleImagePadding { get; set; }

        /// <summary>Text color of track begin time</summary>
        public Color TrackBeginTimeTextColor { get; set; }

        /// <summary>Text color of horizontal timeline break</summary>
        public Color HorizontalTimelineBreakTextColor { get; set; }
    }
}
