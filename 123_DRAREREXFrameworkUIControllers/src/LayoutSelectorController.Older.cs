using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutSelector;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Controllers;

namespace DRAREREX.Framework.UI.Controllers
{
    /// <summary>
    /// The older call shape (046's root-level TopPanelExtender) without an object-tree controller: the
    /// controller makes its own over the same monitor view, as the current TopPanelExtender does.
    /// </summary>
    public partial class LayoutSelectorController
    {
        public LayoutSelectorController(
            IBusinessLayerProvider businessLayerProvider,
            IUIControlsFactory controlsFactory,
            ILayoutSelectorButtonPresenter buttonPresenter,
            ILayoutSelectorView view,
            FolderSelectorController folderSelectorController,
            IVideoMonitorView videoMonitorView)
            : this(businessLayerProvider, controlsFactory, buttonPresenter, view, folderSelectorController, videoMonitorView,
                new ObjectTreePanelController(businessLayerProvider, videoMonitorView))
        {
        }
    }
}
