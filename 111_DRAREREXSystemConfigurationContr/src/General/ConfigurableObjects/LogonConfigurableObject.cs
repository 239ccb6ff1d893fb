/*
 * Edits three logon options (UseAsShell, LogoutTime, LockAppTime) through a LogonEditor with the
 * same lifecycle as the experimental options object. Create hands the base class a clone of
 * ConfigurationManager.UIOptions, the editor is filled once created, and edits mark the object
 * Changed. SaveChanges writes the editor values back and saves them, while CancelChanges reloads
 * from configuration.
 */
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using System.Threading.Tasks;

namespace DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects;

public class LogonConfigurableObject : BaseGeneralSettingsConfigurableObject<IUIOptions>
{
    #region Fields

    private LogonEditor _editor;

    #endregion Fields

    #region Constructors

    private LogonConfigurableObject(IUIOptions uiOptions, IConfigurationManager configurationManager) :
        base(uiOptions, Framework.UI.LocalizableResources.StringResources.UIOptionsEditor_LogonCaption, Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.Miscellaneous_Logon, configurationManager)
    {
    }

    #endregion Constructors

    #region Methods

    public static LogonConfigurableObject Create(IConfigurationManager configurationManager)
    {
        var uiOptions = getUIOptions(configurationManager);
        return new LogonConfigurableObject(uiOptions, configurationManager);
    }

    public override async Task SaveChanges()
    {
        // Only the three logon fields are copied onto the manager's UIOptions; every other field
        // is saved with whatever that object already holds.
        ConfigurationManager.SaveUIOptions(updateUIOptions());
        NGPOptionsHelper.UpdateNGPOptions();
        EditingStatus = EditingStatus.Unchanged;//in an any case - set editingStatus to notChanged
    }

    public override void CancelChanges()
    {
        // The reload runs with the change handler detached, then the business object is rebuilt
        // from a fresh clone and the status is reset.
        updateEditor();
        UpdateBusinessObject();
        EditingStatus = EditingStatus.Unchanged;
    }

    protected override BaseGeneralSettingsEditor CreateEditor()
    {
        _editor = new LogonEditor();
        _editor.PropertyChanged += editor_PropertyChanged;
        return _editor;
    }

    private void editor_PropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
    {
        EditingStatus = EditingStatus.Changed;
    }

    protected override void OnEditorCreated()
    {
        updateEditor();
    }

    private IUIOptions updateUIOptions()
    {
        var uiOptions = ConfigurationManager.UIOptions;

        uiOptions.UseAsShell = _editor.UseAsShell;
        uiOptions.LogoutTime = _editor.LogoutTime;
        uiOptions.LockAppTime = _editor.LockAppTime;

        return uiOptions;
    }

    private void updateEditor()
    {
        if (_editor == null)
            return;

        // Without this detach, the three assignments below would raise PropertyChanged and mark
        // the object Changed; the re-attach keeps a single subscription.
        _editor.PropertyChanged -= editor_PropertyChanged;

        var uiOptions = ConfigurationManager.UIOptions;

        _editor.UseAsShell = uiOptions.UseAsShell;
        _editor.LogoutTime = uiOptions.LogoutTime;
        _editor.LockAppTime = uiOptions.LockAppTime;

        _editor.PropertyChanged += editor_PropertyChanged;
    }

    protected override void OnConfigurationChanged(ConfigurationSettingsGroup group)
    {
        // Refresh is skipped for non-UI groups and while edits are pending, so outside changes
        // never replace the user's unsaved logon values.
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
