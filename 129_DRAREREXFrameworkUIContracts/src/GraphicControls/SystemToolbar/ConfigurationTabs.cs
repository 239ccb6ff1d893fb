using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar
{
    /// <summary>
    /// Flags enum: every value is a distinct power of two, so tabs can be combined. For example,
    /// Devices | Options equals 17. Any new tab must use the next free bit, which is 128.
    /// </summary>
    [Flags]
    public enum ConfigurationTabs
    {
        /// <summary>
        /// Zero is the empty combination (None, as the older system toolbar names it).
        /// </summary>
        Devices = 1,
        Archives = 2,
        Detectors = 4,
        Permissions = 8,
        Options = 16,
        SystemJournal = 32,
        Programming = 64,
        // older contract's names, for their callers (133 SystemPageToolbar, 046 TopPanelExtender)
        Journal = SystemJournal,
        ClientSettings = 128,
        // The older system toolbar's names (133 SystemToolbar, SettingButtonContainer)
        None = 0,
        Archive = Archives,
        General = Options,
        // older contract's names, for their callers (046 Controllers/SystemToolbarController: the client settings page; 171 SystemToolbarController: the macros tab)
        System = ClientSettings,
        Schedules = Programming,
        // older contract's names, for their callers (053 GeneralConfigurationDialog, DeviceConfigurationDialog)
        ConfigurationTabGeneral = Options,
        DeviceConfiguration = Devices,
        // The journal watcher's name (046 LayoutSwitcher/SystemJournalWatcher) for the journal tab
        EJournal = SystemJournal
    }
}
