using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog;

namespace DRAREREX.Framework.UI.Factories
{
    /// <summary>
    /// The older archive volumes' editors (IWinFormsControlsFactory.OlderVolumes.cs).
    /// </summary>
    public partial class UIControlsFactory
    {
        public IBaseObjectEditor CreateUsedArchiveVolumeEditor()
        {
            return new UsedArchiveVolumeEditor();
        }

        public IBaseObjectEditor CreateUnusedArchiveVolumeEditor()
        {
            return new ArchiveVolumeEditor();
        }
    }
}
