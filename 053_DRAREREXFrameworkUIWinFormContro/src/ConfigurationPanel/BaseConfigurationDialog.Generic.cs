using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel
{
	/// <summary>
	/// The older generic configuration dialog base (053's SystemJournalDialog): made with its skin, tab and features;
	/// a dialog with no features (BaseDialogFeatures.None) lays out all its controls itself.
	/// </summary>
	public class BaseConfigurationDialog<T> : BaseConfigurationDialog
	{
		protected BaseConfigurationDialog(string skinId, ConfigurationTabs tabId, BaseDialogFeatures features)
		{
			SkinId = skinId;
			TabId = tabId;
			Features = features;
		}

		protected BaseDialogFeatures Features { get; }
	}
}
