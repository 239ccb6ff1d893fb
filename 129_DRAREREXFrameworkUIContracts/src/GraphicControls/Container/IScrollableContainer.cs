namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Container
{
    using UI.Contracts.GraphicControls.Widget;
    using System;

    /// <summary>
    /// Such container uses scroll bar to display all container content.
    /// </summary>
    public interface IScrollableContainer :
        IWidget
    {
        /// <summary>
        /// Occurs when the content height is changed.
        /// </summary>
        event EventHandler ContentHeightChanged;

        /// <summary>
        /// Gets the height of the content.
        /// </summary>
        /// <value>
        /// The height of the content.
        /// </value>
        int ContentHeight { get; }

        /// <summary>
        /// Gets or sets the content of the scrollable.
        /// </summary>
        /// <value>
        /// The content of the scrollable.
        /// </value>
        IScrollableContent Content { get; set; }

        /// <summary>
        /// Scrolls the content to bottom.
        /// </summary>
        void ScrollContentToBottom();
    }
}
