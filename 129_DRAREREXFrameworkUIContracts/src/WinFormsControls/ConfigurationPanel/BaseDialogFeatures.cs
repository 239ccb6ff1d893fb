namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    using System;

    /// <summary>
    /// Combinable feature flags for configuration dialogs. Each value is a single bit, so they can
    /// be joined with OR.
    /// </summary>
    [Flags]
    public enum BaseDialogFeatures
    {
        None = 0,
        ShowLeftPanelWithoutTreeView = 1 << 0,
        ShowLeftPanelAndTreeView = 1 << 1,
        ShowApplyAndCancelButtonsPanel = 1 << 2,
        ShowRemoveButton = 1 << 3,
        ShowTopLeftSideButtonPanel = 1 << 4,
        AllowDrag = 1 << 5,
        ShowResetButton = 1 << 6,

        /// <summary>
        /// Standard is tree view plus Apply/Cancel plus Remove, which gives bits 1, 2 and 3 and the
        /// value 2 + 4 + 8 = 14.
        /// </summary>
        Standard = ShowLeftPanelAndTreeView | ShowApplyAndCancelButtonsPanel | ShowRemoveButton,

        // Names of another generation, for BaseConfigurationDialogWithDisplayableObjects (053)
        LeftPanel = ShowLeftPanelWithoutTreeView,
        TreeView = ShowLeftPanelAndTreeView,
        Buttons = ShowApplyAndCancelButtonsPanel,
        RemoveButton = ShowRemoveButton,
        DragAndDrop = AllowDrag,
        ResetButton = ShowResetButton,
        // older contract's names, for their callers (053 GeneralConfigurationDialog: tree and OK/Cancel; DeviceConfigurationDialog)
        OkCancelCompat = ShowLeftPanelAndTreeView | ShowApplyAndCancelButtonsPanel,
        // older contract's names, for their callers (053 ArchiveConfigurationDialog: the tree of objects, adding and
        // removing them, applying their changed status)
        DisplayObject = ShowLeftPanelAndTreeView,
        AddObject = ShowRemoveButton,
        NotifyObjectStatus = ShowApplyAndCancelButtonsPanel,
        Default = Standard
    }
}
