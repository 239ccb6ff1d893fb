/*
 * Windows variant that adds nothing, relying on the base grid's default binding.
 */
namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.JournalSystemDialog
{
    internal class WindowsJournalsDialogDataGridView : JournalsDialogDataGridView
    {
        public WindowsJournalsDialogDataGridView() : base() { }
    }

}
