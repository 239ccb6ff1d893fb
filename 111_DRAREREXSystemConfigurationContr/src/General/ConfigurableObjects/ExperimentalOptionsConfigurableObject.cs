/*
 * Binds a set of UI option flags and limits to an ExperimentalOptionsEditor in the general
 * settings dialog. Create hands the base class a clone of ConfigurationManager.UIOptions, and
 * OnEditorCreated fills the new editor from the manager's options. Any editor PropertyChanged
 * marks the object Changed, and SaveChanges writes the editor values back, saves them and resets
 * the status. CancelChanges reloads both the editor and the business object from configuration,
 * while outside UI configuration changes refresh the editor only when no edits are pending.
 */
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using System.Threading.Tasks;

namespace DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects;

public class ExperimentalOptionsConfigurableObject : BaseGeneralSettingsConfigurableObject<IUIOptions>
{
    #region Fields

    /// <summary>
    /// Assigned only by CreateEditor and null before then, which is why updateEditor checks it;
    /// updateUIOptions reads it unchecked, so saving expects the editor to exist.
    /// </summary>
    private ExperimentalOptionsEditor _editor;

    #endregion Fields

    #region Constructors

    private ExperimentalOptionsConfigurableObject(IUIOptions uiOptions, IConfigurationManager configurationManager) :
        base(uiOptions, Framework.UI.LocalizableResources.StringResources.ExperimentalOptionsEditor_Caption, Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.VideoSmoothing_Experimental, configurationManager)
    {
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// The constructor is private, so instances come only from here, built on the result of Clone()
    /// rather than the manager's live UIOptions object.
    /// </summary>
    public static ExperimentalOptionsConfigurableObject Create(IConfigurationManager configurationManager)
    {
        var uiOptions = getUIOptions(configurationManager);
        return new ExperimentalOptionsConfigurableObject(uiOptions, configurationManager);
    }

    public override async Task SaveChanges()
    {
        // Editor values are written onto the object returned by ConfigurationManager.UIOptions,
        // that object is saved, and NGP options are updated only after the save.
        ConfigurationManager.SaveUIOptions(updateUIOptions());
        NGPOptionsHelper.UpdateNGPOptions();
        EditingStatus = EditingStatus.Unchanged;//in an any case - set editingStatus to notChanged
    }

    public override void CancelChanges()
    {
        // The editor is reloaded with its handler detached, so the reload does not set the status
        // back to Changed before it is reset below.
        updateEditor();
        UpdateBusinessObject();
        EditingStatus = EditingStatus.Unchanged;
    }

    protected override BaseGeneralSettingsEditor CreateEditor()
    {
        _editor = new ExperimentalOptionsEditor();
        // OnEditorCreated then calls updateEditor, which removes and re-adds this handler, so one
        // subscription remains.
        _editor.PropertyChanged += editor_PropertyChanged;
        return _editor;
    }

    private void editor_PropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Any property change marks pending edits, which stops OnConfigurationChanged from
        // refreshing the editor until save or cancel.
        EditingStatus = EditingStatus.Changed;
    }

    protected override void OnEditorCreated()
    {
        updateEditor();
    }

    private IUIOptions updateUIOptions()
    {
        var uiOptions = ConfigurationManager.UIOptions;

        uiOptions.ArchiveModeSwitchLimit = _editor.ArchiveModeSwitchLimit;
        uiOptions.SearchTimeRangeSeparatorMinutes = _editor.SearchTimeRangeSeparatorMinutes;
        uiOptions.ShowInsufficientBandwidthWarning = _editor.ShowInsufficientBandwidthWarning;
        uiOptions.ShowArchiveTimelineThumbnail = _editor.ShowArchiveTimelineThumbnail;
        uiOptions.ShowSelectedCamerasTreeNode = _editor.ShowSelectedCamerasTreeNode;
        uiOptions.ShowSelectedLayoutCellHighlight = _editor.ShowSelectedLayoutCellHighlight;
        uiOptions.MonitorMainThread = _editor.MonitorMainThread;
        uiOptions.GreenStreamScaleRatio = _editor.GreenStreamScaleRatio;
        uiOptions.MaxEventsCount = _editor.MaxEventsCount;
        uiOptions.ShowPARSearch = _editor.ShowPARSearch;
        uiOptions.PreserveTimelineRangeAfterActions = _editor.PreserveTimelineRangeAfterActions;
        uiOptions.LiveSnapshotExportFromArchive = _editor.LiveSnapshotExportFromArchive;

        return uiOptions;
    }

    private void updateEditor()
    {
        if (_editor == null)
            return;

        // Detaching keeps the programmatic assignments below from marking the object Changed;
        // re-attaching at the end leaves exactly one subscription.
        _editor.PropertyChanged -= editor_PropertyChanged;

        var uiOptions = ConfigurationManager.UIOptions;

        _editor.ArchiveModeSwitchLimit = uiOptions.ArchiveModeSwitchLimit;
        _editor.SearchTimeRangeSeparatorMinutes = uiOptions.SearchTimeRangeSeparatorMinutes;
        _editor.ShowInsufficientBandwidthWarning = uiOptions.ShowInsufficientBandwidthWarning;
        _editor.ShowArchiveTimelineThumbnail = uiOptions.ShowArchiveTimelineThumbnail;
        _editor.ShowSelectedCamerasTreeNode = uiOptions.ShowSelectedCamerasTreeNode;
        _editor.ShowSelectedLayoutCellHighlight = uiOptions.ShowSelectedLayoutCellHighlight;
        _editor.MonitorMainThread = uiOptions.MonitorMainThread;
        _editor.MaxEventsCount = uiOptions.MaxEventsCount;
        _editor.GreenStreamScaleRatio = uiOptions.GreenStreamScaleRatio;
        _editor.ShowPARSearch = uiOptions.ShowPARSearch;
        _editor.PreserveTimelineRangeAfterActions = uiOptions.PreserveTimelineRangeAfterActions;
        _editor.LiveSnapshotExportFromArchive = uiOptions.LiveSnapshotExportFromArchive;

        _editor.PropertyChanged += editor_PropertyChanged;
    }

    protected override void OnConfigurationChanged(ConfigurationSettingsGroup group)
    {
        // Only UI-group changes concern these options, and unsaved user edits are left in place
        // instead of being overwritten by values changed elsewhere.
        if (group != ConfigurationSettingsGroup.UI
            || EditingStatus == EditingStatus.Changed) return;
        updateEditor();
    }

    protected override void UpdateBusinessObject()
    {
        UpdateBusinessObject(getUIOptions(ConfigurationManager));
    }

    private static IUIOptions getUIOptions(IConfigurationManager configurationManager)
    {
        return configurationManager.UIOptions.Clone();
    }

    #endregion Methods
}
