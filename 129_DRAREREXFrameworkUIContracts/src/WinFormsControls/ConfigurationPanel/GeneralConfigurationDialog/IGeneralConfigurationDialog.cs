using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog
{
	/// <summary>
	/// The general settings dialog: a tree of settings groups, the editor of the selected group and
	/// an optional side panel beside it.
	/// </summary>
	public interface IGeneralConfigurationDialog : IConfigurationDialogWithDisplayableObjects, IDialogWithSearch
	{
		/// <summary>
		/// Shows the editor in the main panel; null leaves the panel empty.
		/// </summary>
		void ShowEditor(Control editorToShow);

		void ShowSidePanel(Control sidePanel);

		void RelayoutSidePanel();

		void HideSidePanel();
	}
}
