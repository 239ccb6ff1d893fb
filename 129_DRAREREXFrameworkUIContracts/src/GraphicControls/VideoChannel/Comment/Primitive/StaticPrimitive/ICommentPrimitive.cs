namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.StaticPrimitive
{
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using System;
    using System.Drawing;

    /// <summary>
    /// Repesents static comment primitive.
    /// </summary>
    public interface ICommentPrimitive : IDisposable
    {
        /// <summary>
        /// Gets the information.
        /// </summary>
        /// <value>
        /// The information.
        /// </value>
        CommentPrimitiveSerializationInfo Info { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is arrow visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is arrow visible; otherwise, <c>false</c>.
        /// </value>
        bool IsArrowVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is visible; otherwise, <c>false</c>.
        /// </value>
        bool IsVisible { get; set; }

        /// <summary>
        /// Gets or sets the alpha.
        /// </summary>
        /// <value>
        /// The alpha.
        /// </value>
        byte Alpha { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ICommentPrimitive"/> is highlighting.
        /// </summary>
        /// <value>
        ///   <c>true</c> if highlighting; otherwise, <c>false</c>.
        /// </value>
        bool Highlighting { get; set; }

        /// <summary>
        /// Draws the specified style.
        /// </summary>
        /// <param name="style">The style.</param>
        void Draw(IPrimitiveStyle style);

        /// <summary>
        /// Updates the elements locations.
        /// </summary>
        /// <param name="arrowOwnerRectangle">The arrow owner rectangle.</param>
        void UpdateElementsLocations(Rectangle arrowOwnerRectangle);

        /// <summary>
        /// Updates only by target time.
        /// </summary>
        /// <param name="time">The time to update.</param>
        void UpdatePrimitiveByCurrentTime(DateTime time);
    }
}
