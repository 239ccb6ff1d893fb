/*
 * Describes a grid control that can also add a video preview and remove it again.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
    public interface IGridWithPreview : IGridControl
    {
        void AddPreview(IVideoPreview preview);
        
        void RemovePreview();
    }
}
