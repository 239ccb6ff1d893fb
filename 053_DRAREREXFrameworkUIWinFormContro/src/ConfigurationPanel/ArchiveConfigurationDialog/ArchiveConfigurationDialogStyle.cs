using System;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
	/// <summary>
	/// Has no members; it only supplies the non-null Style that fillImageList requires.
	/// </summary>
	[Serializable]
	public partial class ArchiveConfigurationDialogStyle : IArchiveConfigurationDialogStyle
	{
	}
}
