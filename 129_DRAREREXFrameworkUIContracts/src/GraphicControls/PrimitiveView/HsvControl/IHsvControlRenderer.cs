namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.HsvControl
{
    /// <summary>
    /// Such renderer draws <see cref="IHsvControl"/>.
    /// </summary>
    public interface IHsvControlRenderer : IGraphicControlRenderer
    {
        /// <summary>
        /// Draws specified control.
        /// </summary>
        /// <param name="button">The control to draw.</param>
        void Draw(IHsvControl button);
    }
}
