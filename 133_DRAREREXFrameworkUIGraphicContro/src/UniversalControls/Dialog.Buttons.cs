namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public partial class Dialog
    {
        /// <summary>
        /// Shows or hides the OK and Cancel buttons (written from its caller, 042's CounterInfoDialog, which shows OK
        /// alone).
        /// </summary>
        protected void SetupButtons(bool ok, bool cancel)
        {
            _okButton.IsVisible = ok;
            _cancelButton.IsVisible = cancel;
        }
    }
}
