/*
 * Renderer contract that draws a list view body and invalidates its visible-row cache.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ListView {
    public interface IListViewBodyRenderer : IGraphicControlRenderer {
        void Draw(IListViewBody viewBody);

        void InvalidateVisibleRowsCache();
    }
}
