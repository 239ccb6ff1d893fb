/*
 * Renderer contract for text boxes in which the caller decides whether the caret is drawn.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Textbox
{
    public interface ITextboxRenderer : IGraphicControlRenderer
    {
        /// <summary>
        /// Отрисовка.
        /// </summary>
        void Draw(ITextbox textbox, bool showCaret);
    }
}
