/*
 * Combines the dialog, tree-object, action, preview and search contracts into one configuration
 * dialog. It adds initialization for a given displayable object type and an update of command
 * availability.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    public interface ICommonConfigurationDialog :
        IConfigurationDialogWithDisplayableObjects,
        IConfigurationDialog,
        IWinFormsControl,
        IDisplayableObjectAction,
        IDialogWithPreview,
        IDialogWithSearch
    {
        void InitializeControl(DisplayableObjectType displayableObjectType);

        void UpdateCommandAvailability(DeviceConfigurationDialog.CommandAvailabilityParameterObject commandAvailability);
    }
}
