namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment
{
    using System;
    using Framework.UI.Contracts.GraphicControls.Widget;

    /// <summary>
    /// Represent a item in mask time points list.
    /// </summary>
    public interface ICommentDialogMaskItem : IWidget
    {
        /// <summary>
        /// Occurs when the item remove button pressed
        /// </summary>
        event EventHandler RemoveRequested;

        /// <summary>
        /// Gets time position of this item.
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
        DateTime Position { get; } 
    }
}
