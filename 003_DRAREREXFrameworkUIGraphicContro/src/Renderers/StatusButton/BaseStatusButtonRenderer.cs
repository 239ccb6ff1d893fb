/*
 * Draws a status button as stacked images: a background first, then a top and a bottom indicator,
 * each chosen from red, yellow or green images by a severity. Every image is fetched as an
 * expiring texture from resources by name and drawn at its own size from the origin, so later
 * images paint over earlier ones.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.StatusButton
{
    public class BaseStatusButtonRenderer : GraphicControlRenderer
    {
        protected void DrawBase(IStatusButtonStyle style, StatusSeverity topState, StatusSeverity bottomState)
        {
            // An opaque white tint leaves each texture's own colours unchanged for all three
            // images below.
            GL.Color4(1f, 1f, 1f, 1f);
            DrawImage(style.BackgroundImage);
            DrawImageBy(style.TopImageRed, style.TopImageYellow, style.TopImageGreen, topState);
            DrawImageBy(style.BottomImageRed, style.BottomImageYellow, style.BottomImageGreen, bottomState);
        }

        /// <summary>
        /// Warning (yellow) picks yellow, Green (Ok, Normal) picks green, and every other severity,
        /// including ones added later, picks red.
        /// </summary>
        protected void DrawImageBy(string redImage, string yellowImage, string greenImage, StatusSeverity state)
        {
            string imageName;
            switch (state)
            {
                case StatusSeverity.Warning: imageName = yellowImage; break;
                case StatusSeverity.Green: imageName = greenImage; break;
                default: imageName = redImage; break;
            }
            DrawImage(imageName);
        }

        protected void DrawImage(string imageName)
        {
            var texture = CreateExpiringTextureFromResource(imageName);
            // Every image is placed at (0,0) at its native size, so the background, top and bottom
            // images overlay one another in draw order.
            texture.Draw(new Rectangle(0, 0, texture.OriginalImageSize.Width, texture.OriginalImageSize.Height));
        }
    }
}
