/*
 * Draws the visible rows of a list view body in two passes. The first pass draws row backgrounds
 * and optional icons from one ImageList. The second pass draws each cell's text from a second
 * ImageList of pre-rendered text bitmaps. The text cache covers only the rows visible when it was
 * last rebuilt and is indexed per row through a map. InvalidateStyle refills the icon and
 * background list on the next Draw, and InvalidateVisibleRowsCache re-renders the cell texts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ListView;
using DRAREREX.Framework.Utility;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
    /// <summary>
    /// OpenGl render for ListView body control. Contains additional caches, to improve performance,
    /// third-party component to work with OpenGl.
    /// </summary>
    public class ListViewBodyRenderer : GraphicControlRenderer, IListViewBodyRenderer
    {
        #region Constants
        /// <summary>
        /// Size given to the ImageList that holds icons and row backgrounds.
        /// </summary>
        private const int DEFAULT_WIDTH_FOR_IMAGE_CACHE = 512;
        private const int DEFAULT_HEIGHT_FOR_IMAGE_CACHE = 32;
        #endregion

        #region Fields
        /// <summary>
        /// _imageList holds the body's icons followed by the three row background images, refilled
        /// by updateStyle; _rowsSubItemsCache holds the rendered text bitmaps of cells.
        /// </summary>
        private readonly ImageList _imageList;
        private readonly ImageList _rowsSubItemsCache;

        /// <summary>
        /// Maps a row index to the cache indices of its cells in column order. It starts null; the
        /// lookup in drawRowSubItems then fails, is logged, and schedules a rebuild for the next
        /// Draw.
        /// </summary>
        private IDictionary<int, IList<int>> _rowsSubItemsCacheMap;
        /// <summary>
        /// Both flags start false, so the style list and text cache are filled only after
        /// InvalidateStyle or InvalidateVisibleRowsCache, or after a failed lookup.
        /// </summary>
        private bool _shouldUpdateStyle;
        private bool _shouldDropVisibleRowCache;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public ListViewBodyRenderer()
        {
            _imageList = new ImageList(new Size(DEFAULT_WIDTH_FOR_IMAGE_CACHE, DEFAULT_HEIGHT_FOR_IMAGE_CACHE));
            _rowsSubItemsCache = new ImageList();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Draws the given list body control
        /// </summary>
        /// <param name="viewBody">List body control to draw</param>
        public void Draw(IListViewBody viewBody)
        {
            Guard.ArgumentNotNull(viewBody, "viewBody");

            // Empty rows or columns leave nothing to draw.
            if (IsDisposed ||
                viewBody.Rows.Count == 0 ||
                viewBody.Columns.Count == 0)
                return;

            // The list is bound before updateStyle refills it and before its images are drawn.
            _imageList.Bind();

            if (_shouldUpdateStyle)
            {
                updateStyle(viewBody);
            }

            // Draws one extra row above and below the visible range, clamped to valid indices:
            // with 20 rows, visible indices 5..12 become 4..13, and 0..19 stays 0..19.
            int topVisibleRow = Math.Max(0, viewBody.TopVisibleRowIndex - 1);
            int bottomVisibleRow = Math.Min(viewBody.Rows.Count - 1, viewBody.BottomVisibleRowIndex + 1);

            var topY = getRowTopY(viewBody, topVisibleRow);

            GL.Color4(1f, 1f, 1f, 1f);

            // Copied once per frame so rows can index icons by ImageIndex.
            var rowDrawingIconList = viewBody.ImageList?.ToList();
            
            for (var rowIndex = topVisibleRow; rowIndex <= bottomVisibleRow; rowIndex++)
            {
                var row = viewBody.Rows[rowIndex];

                drawRowBackground(viewBody, topY, viewBody.SelectedItemIndex == rowIndex, viewBody.HoveredItemIndex == rowIndex);

                if (rowDrawingIconList != null)
                {
                    drawRowImageColumn(viewBody, topY, row, rowDrawingIconList);
                }

                topY += viewBody.RowHeight;
            }
            
            // Text is drawn in a separate pass after all backgrounds and icons, with the second
            // list bound.
            _rowsSubItemsCache.Bind();

            // Rebuilds text only for the rows currently in range; rows scrolled into view later
            // are missing from the map until the next rebuild.
            if (_shouldDropVisibleRowCache)
            {
                _rowsSubItemsCacheMap = new Dictionary<int, IList<int>>();
                _rowsSubItemsCache.Clear();

                for (var rowIndex = topVisibleRow; rowIndex <= bottomVisibleRow; rowIndex++)
                {
                    updateVisibleRowCache(viewBody, rowIndex);
                }
                _shouldDropVisibleRowCache = false;
            }

            topY = getRowTopY(viewBody, topVisibleRow);
            // The text color tints the white text bitmaps.
            GL.Color4(viewBody.RowTextColor);

            for (var rowIndex = topVisibleRow; rowIndex <= bottomVisibleRow; rowIndex++)
            {
                drawRowSubItems(viewBody, rowIndex, topY);
                topY += viewBody.RowHeight;
            }
        }

        /// <summary>
        /// Release used resources.
        /// </summary>
        public override void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            _imageList.Dispose();
            _rowsSubItemsCache.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Invalidates style resources and schedules it's update.
        /// </summary>
        public override void InvalidateStyle()
        {
            base.InvalidateStyle();
            _shouldUpdateStyle = true;
        }

        /// <summary>
        /// Insures that rows cache will be updated on next drawing.
        /// </summary>
        public void InvalidateVisibleRowsCache()
        {
            _shouldDropVisibleRowCache = true;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// A row's top is TopOffset plus RowHeight times its index: an offset of -30 with a row
        /// height of 20 puts row 4 at 50.
        /// </summary>
        private static int getRowTopY(IListViewBody viewBody, int rowIndex)
        {
            return viewBody.TopOffset + (viewBody.RowHeight * rowIndex);
        }

        /// <summary>
        /// The image column is always column 0. Because updateStyle adds the body's icons first,
        /// ImageIndex also indexes _imageList. The icon is clipped to the column and row size minus
        /// padding.
        /// </summary>
        private void drawRowImageColumn(IListViewBody viewBody, int topY, IListViewRow row, IList<Bitmap> iconList)
        {
            var imageColumn = viewBody.Columns[0];
            var imageSize = _imageList.GetImageSize(row.ImageIndex);

            var visibleWidth = Math.Min(imageColumn.Width - imageColumn.Padding.Horizontal, imageSize.Width);
            var visibleHeight = Math.Min(viewBody.RowHeight - imageColumn.Padding.Vertical, imageSize.Height);

            if (row.ImageIndex >= 0 && row.ImageIndex < iconList.Count)
            {
                var imageListIndex = _imageList.IndexOf(iconList[row.ImageIndex]);

                _imageList.Draw(imageListIndex, new Rectangle(imageColumn.Padding.Left,
                                                              topY + imageColumn.Padding.Top,
                                                              visibleWidth,
                                                              visibleHeight));
            }    
        }

        /// <summary>
        /// Hover wins over selection; with no image for the chosen state nothing is drawn,
        /// otherwise the image spans the full body width.
        /// </summary>
        private void drawRowBackground(IListViewBody viewBody, int topY, bool isSelectedRow = false, bool isHoveredRow = false)
        {
            var rowBackgroundImage = (isHoveredRow)
                ? viewBody.RowBackgroundHoverImage
                : (isSelectedRow)
                    ? viewBody.RowBackgroundSelectedImage
                    : viewBody.RowBackgroundNormalImage;

            if (rowBackgroundImage != null)
            {
                var bgImageIndex = _imageList.IndexOf(rowBackgroundImage);

                _imageList.Draw(bgImageIndex, new Rectangle(0,
                                                         topY,
                                                         viewBody.Width,
                                                         viewBody.RowHeight));
            }
        }

        /// <summary>
        /// When an ImageList exists, column 0 is the icon column and SubItems[k] belongs to column
        /// k+1. The loop stops when a row has fewer sub-items than columns. Each cell's text is
        /// rendered to a bitmap sized to the cell minus padding.
        /// </summary>
        private void updateVisibleRowCache(IListViewBody viewBody, int rowIndex)
        {
            // The map is freshly created before this loop, and each row index is added only once.
            _rowsSubItemsCacheMap.Add(rowIndex, new List<int>());

            var additionalIndent = 0;
            
            if (viewBody.ImageList != null)
            {
                additionalIndent++;
            }

            var row = viewBody.Rows[rowIndex].SubItems.ToList();

            for (int columnIndex = additionalIndent; columnIndex < viewBody.Columns.Count; columnIndex++)
            {
                if (row.Count <= columnIndex - additionalIndent)
                {
                    break;
                }

                var column = viewBody.Columns[columnIndex];
                var visibleWidth = column.Width - column.Padding.Horizontal;
                var visibleHeight = viewBody.RowHeight - column.Padding.Vertical;

                Guard.LogAndAssert(visibleWidth > 0, "[ListViewBodyRenderer]: Width of cell should be greate than zero");
                Guard.LogAndAssert(visibleHeight > 0, "[ListViewBodyRenderer]: Height of cell should be greate than zero");

                using (var bitmapWrapper = TextureManager.CreateTextImage(row[columnIndex - additionalIndent],
                                                                     new Size(visibleWidth, visibleHeight),
                                                                     viewBody.RowFont,
                                                                     viewBody.RowTextFormatFlags,
                                                                     false))
                {
                    var index = _rowsSubItemsCache.Add(bitmapWrapper.Bitmap);
                    _rowsSubItemsCacheMap[rowIndex].Add(index);
                }
            }
        }

        /// <summary>
        /// The x position starts after the icon column and advances by each column's width: an icon
        /// column of 40 and text columns of 100 and 150 place the cells at 40 and 140, plus their
        /// left padding.
        /// </summary>
        private void drawRowSubItems(IListViewBody viewBody, int rowIndex, int topY)
        {
            var columnIndent = 0;
            var additionalOffset = 0;
            
            if (viewBody.ImageList != null)
            {
                columnIndent++;
                additionalOffset = viewBody.Columns[0].Width;
            }

            var row = viewBody.Rows[rowIndex].SubItems.ToList();

            for (var columnIndex = columnIndent; columnIndex < viewBody.Columns.Count; columnIndex++)
            {
                if (row.Count <= columnIndex - columnIndent)
                {
                    break;
                }                

                var column = viewBody.Columns[columnIndex];
                var visibleWidth = column.Width - column.Padding.Horizontal;
                var visibleHeight = viewBody.RowHeight - column.Padding.Vertical;
                Guard.LogAndAssert(visibleWidth > 0, "[ListViewBodyRenderer]: Width of cell should be greate than zero");
                Guard.LogAndAssert(visibleHeight > 0, "[ListViewBodyRenderer]: Height of cell should be greate than zero");

                var subItemCacheImageIndex = 0;

                // A missing map, row or cell entry is logged and schedules a cache rebuild, and
                // the row's remaining cells are skipped.
                try
                {
                    subItemCacheImageIndex = _rowsSubItemsCacheMap[rowIndex][columnIndex - columnIndent];
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Can't find sub item in cache map");
                    InvalidateVisibleRowsCache();
                    break;
                }

                _rowsSubItemsCache.Draw(subItemCacheImageIndex, 
                                        new Rectangle(additionalOffset + column.Padding.Left,
                                                      topY + column.Padding.Top,
                                                      visibleWidth,
                                                      visibleHeight));

                additionalOffset += column.Width;
            }
        }

        /// <summary>
        /// Icons must be added first so their positions match row ImageIndex; backgrounds are found
        /// later by IndexOf, so their order does not matter.
        /// </summary>
        private void updateStyle(IListViewBody viewBody)
        {
            _imageList.Clear();

            if (viewBody.ImageList != null)
            {
                foreach (var image in viewBody.ImageList)
                {
                    _imageList.Add(image);
                }
            }

            if (viewBody.RowBackgroundNormalImage != null)
            {
                _imageList.Add(viewBody.RowBackgroundNormalImage);
            }

            if (viewBody.RowBackgroundSelectedImage != null)
            {
                _imageList.Add(viewBody.RowBackgroundSelectedImage);
            }

            if (viewBody.RowBackgroundHoverImage != null)
            {
                _imageList.Add(viewBody.RowBackgroundHoverImage);
            }

            _shouldUpdateStyle = false;
        }

        #endregion
    }
}
