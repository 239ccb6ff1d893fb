/*
 * A widget that takes its top control, bottom control and vertical splitter in one call.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Widget
{
    public interface IVerticalWidgetWithSplitter : IWidget
    {
        void AddControls(IGraphicControl top, IGraphicControl bottom, IGraphicControl vertSplitter);
    }
}
