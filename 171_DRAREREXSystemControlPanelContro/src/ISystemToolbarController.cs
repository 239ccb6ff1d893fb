using global::System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Contracts;

namespace DRAREREX.System.ControlPanel.Contracts.Controls.SystemToolbar
{
    /// <summary>
    /// The system toolbar's controller as the root-level TopPanelExtender (046) uses it.
    /// </summary>
    public interface ISystemToolbarController : IDisposable
    {
        event EventHandler DialogClosed;
        event DataEventHandler<Pair<IConfigurationController, ConfigurationTabs>> DialogOpened;
        event EventHandler ExitSelected;
        event EventHandler ChangePasswordRequested;

        IWidget DialogContainer { get; }
        ConfigurationTabs CurrentTab { get; }

        void SetInitialSelectedTab();
        void SystemTabClosed();
        void UnselectTab();
        void FillToolbar();
        ConfigurationTabs GetAvailableTabs();
    }
}
