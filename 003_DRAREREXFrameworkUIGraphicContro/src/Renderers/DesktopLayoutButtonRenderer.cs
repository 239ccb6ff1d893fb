/*
 * Draws an image button whose image rectangle is taken straight from the button's
 * DesktopLayoutImageBounds, not computed from the image size. A button that is not an
 * IDesktopLayoutButton makes the image-bounds step throw InvalidCastException.
 */
namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
    using global::System;
    using global::System.Drawing;

    using Contracts.GraphicControls.Button.ImageButton;
    using Contracts.GraphicControls.DesktopLayout;

    /// <summary>
    /// Представляет групповой отрисовщик кнопки для управления раскладкой рабочего стола.
    /// </summary>
    public class DesktopLayoutButtonRenderer : ImageButtonRenderer
    {
        /// <summary>
        /// Возвращает область изображения.
        /// </summary>
        protected override Rectangle GetImageBounds(IImageButton button, Size imageSize)
        {
            // The imageSize argument is not used; the rectangle comes wholly from the button.
            var desktopLayoutButton = tryCastToDesktopLayoutButton(button);
            return desktopLayoutButton.DesktopLayoutImageBounds;
        }

        private static IDesktopLayoutButton tryCastToDesktopLayoutButton(IImageButton button)
        {
            var desktopLayoutButton = button as IDesktopLayoutButton;
            // A null button also fails this type test, so it throws InvalidCastException rather
            // than a null reference error.
            if (!(button is IDesktopLayoutButton))
            {
                throw new InvalidCastException("Type of argument shall be IDesktopLayoutButton");
            }
            return desktopLayoutButton;
        }
    }
}
