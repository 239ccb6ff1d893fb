using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.PermissionsConfigurationDialog;
using DRAREREX.System.Configuration.Contracts.SystemJournal;
using DRAREREX.System.Video.Factories.Contracts;

namespace DRAREREX.System.Configuration.Contracts
{
    /// <summary>
    /// Makes the configuration tabs' controllers (ConfigurationControllerFactory).
    /// </summary>
    public interface IConfigurationControllerFactory
    {
        IConfigurationController CreateSystemJournalController(ISystemJournalView view, IJournalsService journalsService);

        IConfigurationController CreateGeneralConfigurationController(IGeneralConfigurationDialog generalConfigurationDialog, IVideoControlsFactory videoControlsFactory, IUIControlsFactory controlsFactory);

        IConfigurationController CreatePermissionsConfigurationController(IPermissionsConfigurationDialog permissionsConfigurationDialog);

        IConfigurationController CreateDetectorsConfigurationController(IDetectorsConfigurationDialog detectorsConfigurationDialog, IVideoControlsFactory videoControlsFactory, IUIControlsFactory controlsFactory);

        IConfigurationController CreateArchiveConfigurationController(IArchiveConfigurationDialog archiveConfigurationDialog);

        IDeviceConfigurationController CreateDeviceConfigurationController(IDeviceConfigurationDialog deviceConfigurationDialog, IVideoControlsFactory videoControlsFactory);

        IConfigurationController CreateFolderConfigurationController(IDeviceConfigurationDialog deviceConfigurationDialog, IVideoControlsFactory videoControlsFactory);

        IDeviceConfigurationController CreateTabDeviceConfigurationController(IDeviceConfigurationDialog deviceConfigurationDialog, IVideoControlsFactory videoControlsFactory);
    }
}
