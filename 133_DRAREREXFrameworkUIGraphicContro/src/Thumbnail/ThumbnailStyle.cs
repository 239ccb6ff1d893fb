/*
 * A serializable thumbnail style holding only the height of the thumbnail's text label.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Thumbnail;

namespace DRAREREX.Framework.UI.GraphicControls.Thumbnail
{
    [Serializable]
    public class ThumbnailStyle : IThumbnailStyle
    {
        public int TextLabelHeight { get; set; }
    }
}
