/*
 * Draws layout thumbnails as image buttons. When the thumbnail's map link is in map-and-layout
 * view mode, it adds a map icon in the image's bottom-left corner.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutSelector;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
    /// <summary>
    /// <see cref="ImageButtonRenderer"/> for layouts
    /// </summary>
    public class LayoutThumbnailRenderer : ImageButtonRenderer
    {
        protected override void DrawImage(Contracts.GraphicControls.Button.ImageButton.IImageButton button, ITexture imageTexture, Rectangle imageBounds)
        {
            base.DrawImage(button, imageTexture, imageBounds);

            // Buttons that are not layout thumbnails get only the base image drawing.
            var thumbnail = button as ILayoutThumbnail;

            if (thumbnail == null)
            {
                return;
            }

            drawMapIconIfMapAndLayoutViewMode(thumbnail, imageBounds);
        }

        private void drawMapIconIfMapAndLayoutViewMode(ILayoutThumbnail thumbnail, Rectangle imageBounds)
        {
            if (thumbnail.MapLink.MapViewMode != MapViewMode.MapAndLayout)
            {
                return;
            }

            // The icon comes from the thumbnail style; a missing texture skips the icon.
            var mapTexture = CreateExpiringTextureFromResource(thumbnail.LayoutThumbnailStyle.MapAndLayoutViewModeImage, false);

            if (mapTexture == null)
            {
                return;
            }

            var pos = imageBounds.Location;
            // This aligns the icon's bottom with the image's bottom: with imageBounds at (10,20)
            // and height 64, and an icon height of 16, the icon starts at (10,68).
            pos.Offset(0, imageBounds.Height - mapTexture.OriginalImageSize.Height);
            var bounds = new Rectangle(pos, mapTexture.OriginalImageSize);
            mapTexture.Draw(bounds);
        }
    }
}
