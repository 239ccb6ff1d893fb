/*
 * Draws the toggle image of a layer toggle button. A texture is chosen from the toggle state
 * combined with hover or press state. It is placed by the button's alignment plus an indent and
 * drawn at the configured toggle image size.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Layouts;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
    public class LayerToggleButtonRenderer : GraphicControlRenderer, ILayerToggleButtonRenderer
    {        
        #region Public Methods

        public void Draw(ILayerToggleButton button)
        {
            Guard.ArgumentNotNull(button, "button");

            if (IsDisposed)
            {
                return;
            }

            // A missing texture leaves the button without a toggle image rather than failing.
            var currTexture = CreateTextureFromResource(getToggleTextureName(button), false);

            if (currTexture != null)
            {
                GL.Color4(1f, 1f, 1f, 1.0f);

                // The position is computed from the texture's original size, while the drawn
                // rectangle uses ToggleImageSize.
                var p = LayoutUtils.GetImageLocation(button.ToggleImageAlign, button.ClientSize, currTexture.OriginalImageSize) + button.ToggleImageIndent;

                currTexture.Draw(new Rectangle(p, button.ToggleImageSize));
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Hover is checked before press, so a hovered and pressed button shows the hovered image.
        /// </summary>
        private String getToggleTextureName(ILayerToggleButton button)
        {
            if (button.IsHovered)
            {
                return button.IsToggleOn ? button.ToggleOnHoveredImage : button.ToggleOffHoveredImage;
            }
            else if (button.IsPressed)
            {
                return button.IsToggleOn ? button.ToggleOnPressedImage : button.ToggleOffPressedImage;
            }
            else
            {
                return button.IsToggleOn ? button.ToggleOnImage : button.ToggleOffImage;
            }
        }
        #endregion
    }
}
