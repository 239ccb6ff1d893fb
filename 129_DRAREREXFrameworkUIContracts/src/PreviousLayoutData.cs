/*
 * Holds a layout together with its zoom step, selected cell, paging value and bookmark-list flag
 * as one settable snapshot.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.Zoom;

namespace DRAREREX.Framework.UI.Contracts
{
    /// <summary>
    /// Contains last layout data
    /// </summary>
    public class PreviousLayoutData
    {
        public ILayout Layout { get; set; }

        public ZoomStep ZoomStep { get; set; }

        public int LayoutSelectedCell { get; set; }

        public int LayoutPagingActive { get; set; }

        public bool BookmarkListOpened { get; set; }

        /// <summary>
        /// Only the layout is required. The rest default to a closed bookmark list,
        /// ZoomStep.ZoomZero, and -1 for both the selected cell and the paging value.
        /// </summary>
        public PreviousLayoutData(ILayout layout, bool bookmarkListOpened = false, ZoomStep zoomStep = ZoomStep.ZoomZero,
            int layoutSelectedCell = -1, int layoutPagingActive = -1)
        {
            Layout = layout;
            BookmarkListOpened = bookmarkListOpened;
            ZoomStep = zoomStep;
            LayoutSelectedCell = layoutSelectedCell;
            LayoutPagingActive = layoutPagingActive;
        }
    }
}
