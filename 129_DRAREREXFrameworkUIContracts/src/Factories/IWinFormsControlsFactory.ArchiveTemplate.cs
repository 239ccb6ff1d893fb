using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

namespace DRAREREX.Framework.UI.Contracts.Factories
{
	/// <summary>
	/// The editor of the older archive template (111's ArchiveTemplateTypeDescriptor).
	/// </summary>
	public partial interface IWinFormsControlsFactory
	{
		IBaseObjectEditor CreateArchiveTemplateEditor();
	}
}
