/*
 * Lets a property grid edit an archive encryption key in a modal dialog that the main form
 * controller's controls factory creates. The dialog starts with the current value and is shown
 * through the grid's editor service. Its key is returned only on OK; any other result returns the
 * original value.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    
    public class ArchiveEncryptionKeyEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal style makes the grid show an ellipsis button, which calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider,
            object value)
        {
            // The using block disposes the dialog only after its key has been read.
            using (var dlg = ServiceLocator.GetInstance<IMainFormController>()
                .ControlsFactory.CreateArchiveEncryptionKeyDialog())
            {
                // A value that is not a string seeds the dialog with null.
                dlg.Key = value as string;

                IWindowsFormsEditorService wfes =
                    provider.GetService(typeof(IWindowsFormsEditorService))
                        as IWindowsFormsEditorService;

                if (wfes.ShowDialog(dlg as Form) == DialogResult.OK)
                {
                    return dlg.Key;
                }
                return value;
            }
        }
    }
}
