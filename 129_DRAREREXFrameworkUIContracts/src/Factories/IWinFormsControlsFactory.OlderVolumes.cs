using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

namespace DRAREREX.Framework.UI.Contracts.Factories
{
	/// <summary>
	/// The editors of the older archive volumes (111's UsedArchiveVolumeDescriptor and ArchiveVolumeTypeDescriptor, on
	/// ArchiveConfigurationDialog.Older.IArchiveVolume); the domestic volumes keep CreateUsed/UnusedArchiveBlockVolumeEditor.
	/// </summary>
	public partial interface IWinFormsControlsFactory
	{
		IBaseObjectEditor CreateUsedArchiveVolumeEditor();

		IBaseObjectEditor CreateUnusedArchiveVolumeEditor();
	}
}
