using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TabbedToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar
{
    /// <summary>
    /// The tab buttons of the older system toolbar (133 SettingButtonContainer, used by 133 SystemToolbar): the
    /// settings group and the journal group, with their loading and status marks.
    /// </summary>
    public interface ISettingButtonContainer : IWidget
    {
        event DataEventHandler<ConfigurationTabs> TabSelected;

        Size ButtonMinimumSize { get; set; }
        Bitmap TabErrorStatusImage { get; set; }
        Bitmap TabModifiedStatusImage { get; set; }
        bool IsTabSelected { get; }

        void InitAvailableTabButtons(ConfigurationTabs availableTabs);
        void SetStatusForTab(ConfigurationTabs tabId, EditingStatus editingStatus);
        void SelectTab(ConfigurationTabs tabId);
        ConfigurationTabs GetSelectedTab();
        void SetLoadingState(bool isLoading);
        void SetTabAvailability(bool isTabAvailable);
        void SetJournalWaiting(bool isWaiting);
    }

    /// <summary>
    /// A group of tab buttons under one group image (133 ButtonGroupContainer).
    /// </summary>
    public interface IButtonGroupContainer : IWidget
    {
        bool IsGroupImageVisible { set; }
        Padding GroupImageMargin { get; set; }

        void AddButton(IGraphicControl button);
        void RemoveButtons();
    }
}
