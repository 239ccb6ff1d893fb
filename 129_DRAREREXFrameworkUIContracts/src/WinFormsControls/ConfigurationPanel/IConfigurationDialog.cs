namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    using System.Windows.Forms;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;

    /// <summary>
    /// Base configuration dialog, identified by its configuration tab.
    /// </summary>
    public interface IConfigurationDialog : IWinFormsControl
    {
        #region Control Properties

        ToolTip ToolTip { get; }

        ConfigurationTabs TabId { get; }

        #endregion

        /// <summary>
        /// Enables or disables the dialog as a whole.
        /// </summary>
        bool IsEnabled { get; set; }

        /// <summary>
        /// Whether the dialog shows the wait cursor (the older journal dialog sets it while it waits).
        /// </summary>
        bool UseWaitCursor { get; set; }
    }
}
