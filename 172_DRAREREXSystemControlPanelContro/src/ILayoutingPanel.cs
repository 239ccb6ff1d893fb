using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutSelector;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PanelSelector;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TabbedToolbar;
using DRAREREX.System.Video.Contracts.Controls.CameraSelector;
using IFolderSelectorView = DRAREREX.System.Video.Contracts.Controls.FolderSelector.IFolderSelectorView;

namespace DRAREREX.System.ControlPanel.Contracts.Controls.LayoutingPanel
{
    /// <summary>
    /// The layouts tab's panel as the root-level TopPanelExtender (046) uses it.
    /// </summary>
    public interface ILayoutingPanel : IContentPanel
    {
        IToggleButton Zoom1Button { get; }
        IToggleButton Zoom2Button { get; }
        IToggleButton Zoom3Button { get; }
        IToggleButton Zoom4Button { get; }
        IBoardSelectorView BoardSelectorView { get; }
        IFolderSelectorView FolderSelectorView { get; }
        ICameraSelectorView CameraSelectorView { get; }
        ILayoutSelectorButtonPresenter LayoutSelectorPresenter { get; }
        ILayoutSelectorView LayoutSelectorView { get; }
        void AddDependedObjectTreePanel(IObjectTreePanel objectTreePanel);
        void SetEditingMode(bool isLayoutEditing);
        void SetLoadingEnable(bool isEnable);
    }
}
