using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Images
{
    /// <summary>
    /// This image segment
    /// </summary>
    public class ImagePortion
    {
        /// <summary>
        /// The image
        /// </summary>
        public IBitmapWrapper Image;

        /// <summary>
        /// Image area to be rendered
        /// </summary>
        public RectangleF Bounds;

        /// <summary>
        /// True when the area exceeds the image in either dimension, e.g. 200x50 bounds over a
        /// 100x100 image. Image must be set.
        /// </summary>
        public bool IsTiled => Bounds.Width > Image.Width || Bounds.Height > Image.Height;
    }
}
