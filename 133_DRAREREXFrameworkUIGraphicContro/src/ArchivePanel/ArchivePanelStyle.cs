/*
 * Holds serializable layout and image settings for the archive panel's events view: three column
 * widths, an offset for dialogs, and bitmaps for event flags and event kinds. The constructor sets
 * the column widths to 7, 60 and 25. OffsetForDialogs stays at the default Point (0, 0) unless it
 * is assigned.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel;

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel
{
    [Serializable]
    public class ArchivePanelStyle : IArchivePanelStyle
    {
        public ArchivePanelStyle()
        {
            EventsViewFlagColumnWidth = 7;
            EventsViewTimeColumnWidth = 60;
            EventsViewCameraIdColumnWidth = 25;
        }

        #region Style Members

        public int EventsViewFlagColumnWidth { get; set; }
        public int EventsViewTimeColumnWidth { get; set; }
        public int EventsViewCameraIdColumnWidth { get; set; }
        public Point OffsetForDialogs { get; set; }

        /// <summary>
        /// None of the image properties has a default value, so each one stays null until it is
        /// assigned.
        /// </summary>
        public Bitmap EventsViewAlarmImage { get; set; }
        public Bitmap EventsViewWarningImage { get; set; }
        public Bitmap EventsViewFalseImage { get; set; }
        public Bitmap EventsViewUnclassifiedImage { get; set; }

        public Bitmap EventsViewBookmarkImage { get; set; }
        public Bitmap EventsViewBookmarkProtectedImage { get; set; }
        public Bitmap EventsViewMqEventImage { get; set; }
        public Bitmap EventsViewSliceEventImage { get; set; }
        public Bitmap EventsViewCommentImage { get; set; }

        #endregion
    }
}
