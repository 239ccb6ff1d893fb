namespace DRAREREX.BusinessLayer.Contracts.Configuration.Dialog
{
    using DRAREREX.Framework.UI.Utility;

    /// <summary>
    /// Defines base settings for any dialog.
    /// </summary>
    public interface IPrimaryDialogSettings
    {
        /// <summary>
        /// Gets or sets active secondary dialog.
        /// </summary>
        ESecondaryDialog SelectedSecondaryDialog { get; set; }
    }
}
