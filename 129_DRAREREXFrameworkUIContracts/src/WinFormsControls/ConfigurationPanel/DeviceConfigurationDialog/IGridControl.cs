/*
 * Describes the base grid control, with settable enabled and visible flags and a stream settings
 * checkbox. Its UpdateGrid shows a descriptor and defaults resetExpandedState to false.
 */
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
    public interface IGridControl
    {
        bool GridEnabled { get; set; }

        bool GridVisible { get; set; }

        void UpdateGrid(DRAREREX.Framework.UI.Utility.PropertyGridCustomization.IBaseObjectDescriptor descriptor, bool resetExpandedState = false);

        CheckBox StreamSettingsCheckBox { get; }
    }
}
