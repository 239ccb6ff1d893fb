/*
 * Declares a data grid view type that adds no members of its own.
 */
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public class CameraDefaultArchiveDataGridView : DataGridView
    {
        
    }
}
