namespace DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter
{
    using System.Collections.Generic;
    using UI.Contracts.GraphicControls.Widget;
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// Such control represents element which displays event filter.
    /// </summary>
    public interface IEventFilterElement : IWidget
    {
        /// <summary>
        /// Occurs when the delete operation was requested for control.
        /// </summary>
        event DataEventHandler<IEventFilterElement> DeleteRequested;
        /// <summary>
        /// Occurs when the text of filter is changed by user.
        /// </summary>
        event DataEventHandler<Pair<IEventFilterElement, string>> FilterTextChanged;

        /// <summary>
        /// Gets or sets the object that represents filter for events.
        /// </summary>
        string Filter { get; set; }

        /// <summary>
        /// Sets the available filter options.
        /// </summary>
        /// <param name="filterOptions">The object that represents event filter.</param>
        void SetFilterOptions(IEnumerable<IEventFilter> filterOptions);
    }
}
