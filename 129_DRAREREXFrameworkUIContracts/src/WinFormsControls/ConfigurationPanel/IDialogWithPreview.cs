/*
 * Gives access to a dialog's IDevicePreview control.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    public interface IDialogWithPreview
    {
        IDevicePreview DevicePreview { get; }
    }
}
