namespace DRAREREX.Framework.UI.Contracts.GraphicControls.EventFilterDialog
{
    using Dialog;
    using DRAREREX.BusinessLayer.Contracts;

    /// <summary>
    /// Such control represents the dialog to set the board event filters.
    /// </summary>
    public interface IEventFilterDialog : IDialog
    {
        /// <summary>
        /// Gets the selected event filter.
        /// </summary>
        EventFilter SelectedFilter { get; }
    }
}
