/*
 * Serializable settings for a layout thumbnail: grid line colour, grid bounds, two image names and
 * a text editor margin. Equals compares every one of these properties by value against another
 * ILayoutThumbnailStyle, and a null argument counts as not equal.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutSelector;

namespace DRAREREX.Framework.UI.GraphicControls.LayoutSelector
{
    [Serializable]
    public class LayoutThumbnailStyle : ILayoutThumbnailStyle
    {
        #region ILayoutThumbnailStyle Members

        public Color GridLineColor { get; set; }
        public string LayoutImage { get; set; }
        public Rectangle LayoutGridBounds { get; set; }
        public string MapAndLayoutViewModeImage { get; set; }
        public Padding TextEditorMargin { get; set; }

        /// <summary>
        /// The image names are compared as strings, so identical text counts as equal even in
        /// different string instances.
        /// </summary>
        public bool Equals(ILayoutThumbnailStyle other)
        {
            if (other == null)
                return false;

            // TextEditorMargin is part of the comparison, so two styles that differ only in
            // that margin count as different.
            if (other.GridLineColor != GridLineColor ||
                other.TextEditorMargin != TextEditorMargin ||
                other.LayoutGridBounds != LayoutGridBounds ||
                other.LayoutImage != LayoutImage ||
                other.MapAndLayoutViewModeImage != MapAndLayoutViewModeImage)
                return false;

            return true;
        }

        #endregion
    }
}
