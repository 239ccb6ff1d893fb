namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.TextEditorControl
{
    /// <summary>
    /// A text box placed over a graphic control to edit its text.
    /// </summary>
    public interface ITextEditorControl : IWinFormsControl
    {
        /// <summary>
        /// Caret position, as in TextBox.SelectionStart.
        /// </summary>
        int SelectionStart { get; set; }

        bool ReadOnly { get; set; }

        /// <summary>
        /// Longest text accepted; 0 means the system maximum.
        /// </summary>
        int MaxTextLength { get; set; }
    }
}
