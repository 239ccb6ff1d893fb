namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.TreeView
{
	/// <summary>
	/// How the current selection of a multi-selection tree was made.
	/// </summary>
	public enum MultiSelectionTreeViewAction
	{
		Single,
		MultiSelect
	}
}
