/*
 * Sensor context menu that adds nothing to the marker base, so it offers the same items and the
 * same RequestToRemove event.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// Контекстное меню для сенсора
    /// </summary>
    public class SensorContextMenuProcessor : MarkerEntityContextMenuProcessor
    {
        /// <summary>
        /// Passes all arguments straight to the base.
        /// </summary>
        public SensorContextMenuProcessor(IContextMenu contextMenu, IVideoMonitorView videoMonitorView, IUIControlsFactory controlsFactory) : base(contextMenu, videoMonitorView, controlsFactory)
        {
        }
    }
}
