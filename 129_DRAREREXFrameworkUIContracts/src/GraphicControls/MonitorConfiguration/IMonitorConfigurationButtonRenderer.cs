/*
 * Renderer for monitor configuration buttons, with a separate InvalidateCache call.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.MonitorConfiguration
{
    public interface IMonitorConfigurationButtonRenderer : IGraphicControlRenderer
    {
        void Draw(IMonitorConfigurationButton button);
        void InvalidateCache();
    }
}
