namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    /// <summary>
    /// The smart text box (prompt text, password mode); its implementers give the password box's
    /// styling surface through <see cref="IPasswordTextBox"/>.
    /// </summary>
    public interface ISmartTextBox : IPasswordTextBox
    {
    }
}
