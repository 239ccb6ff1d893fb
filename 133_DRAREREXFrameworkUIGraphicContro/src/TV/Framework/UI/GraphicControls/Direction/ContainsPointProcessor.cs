using System.Drawing;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.Widget;

namespace TV.Framework.UI.GraphicControls.Direction
{
    /// <summary>
    /// The direction sector's own hit test: a point belongs to the sector when it falls on the opaque part of the
    /// image the sector shows now (133's static ContainsPointProcessor over that image).
    /// </summary>
    public class ContainsPointProcessor
    {
        private readonly Widget _widget;

        public ContainsPointProcessor(Widget widget)
        {
            _widget = widget;
        }

        /// <summary>
        /// False while the sector shows no image (no style applied yet).
        /// </summary>
        public bool PointBelongsToMask(Point point)
        {
            var image = _widget.BackgroundImage == null ? null : WidgetImageResourceManager.Instance.GetImage(_widget.BackgroundImage);
            return image != null && DRAREREX.Framework.UI.GraphicControls.Direction.ContainsPointProcessor.PointBelongsToMask(point, image.Bitmap);
        }
    }
}
