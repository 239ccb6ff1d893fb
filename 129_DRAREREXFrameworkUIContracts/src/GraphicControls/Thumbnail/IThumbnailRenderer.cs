/*
 * Image button renderer extended with a method that draws a thumbnail.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Thumbnail
{
    public interface IThumbnailRenderer : IImageButtonRenderer
    {
        /// <summary>
        /// Отрисовка элемента.
        /// </summary>
        void DrawThumbnail(IThumbnail thumbnail);
    }
}
