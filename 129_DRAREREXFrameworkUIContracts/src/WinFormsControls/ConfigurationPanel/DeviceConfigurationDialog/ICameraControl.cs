/*
 * Describes the camera control: a grid with preview plus a separate stream property grid. It has
 * toggles for privacy mask, overlay text and frozen video, and raises events with the new checked
 * state when the pause, mask or overlay button changes.
 */
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
    public interface ICameraControl : IGridWithPreview
    {
        event DRAREREX.Framework.Utility.DataEventHandler<bool> PauseButtonCheckedChanged;

        event DRAREREX.Framework.Utility.DataEventHandler<bool> PrivacyMaskButtonCheckedChanged;

        event DRAREREX.Framework.Utility.DataEventHandler<bool> OverlayTextButtonCheckedChanged;
        
        void UpdateStreamGrid(DRAREREX.Framework.UI.Utility.PropertyGridCustomization.IBaseObjectDescriptor descriptor, bool forceUpdate = false);

        PropertyGrid StreamPropertyGrid { get; }

        bool IsPrivacyMaskActive { get; set; }

        bool IsOverlayTextActive { get; set; }

        bool IsVideoFrozen { get; set; }
        
        void SetMaskButtonsVisibility(bool visibility);
        
        void ClearStreamGrid();
    }
}
