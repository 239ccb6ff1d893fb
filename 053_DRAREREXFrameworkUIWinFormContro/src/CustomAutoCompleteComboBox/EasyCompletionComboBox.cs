using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.CustomAutoCompleteComboBox
{
    /// <summary>
    /// Combo box whose typed text is completed from its own items (the server list of the log-in
    /// windows): a matching item is suggested and appended as the user types.
    /// </summary>
    public class EasyCompletionComboBox : ComboBox
    {
        public EasyCompletionComboBox()
        {
            AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            AutoCompleteSource = AutoCompleteSource.ListItems;
        }
    }
}
