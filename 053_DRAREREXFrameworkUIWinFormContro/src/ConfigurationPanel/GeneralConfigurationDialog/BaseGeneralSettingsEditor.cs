/*
 * Base class for general-settings editors. It clears bindings in the data-source updating hook and
 * rebuilds them in the updated hook, so subclasses only supply ClearBindings and SetBindings.
 */
using System.Windows.Forms;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    public class BaseGeneralSettingsEditor : BaseObjectEditor<IBaseObjectDescriptor>
    {
        protected const int SETTING_PANEL_DEFAULT_WIDTH = 550;

        protected BaseGeneralSettingsEditor()
        {
            // A height of 0 leaves the minimum height open while holding the width at 550 pixels.
            MinimumSize = new System.Drawing.Size(SETTING_PANEL_DEFAULT_WIDTH, 0);
        }

        /// <summary>
        /// Gives a control of the editor its (localized) text.
        /// </summary>
        protected void AssignText(Control control, string text)
        {
            control.Text = text;
        }

        protected override void OnDataSourceUpdating()
        {
            base.OnDataSourceUpdating();
            ClearBindings();
        }

        protected override void OnDataSourceUpdated()
        {
            base.OnDataSourceUpdated();
            SetBindings();
        }
    }
}
