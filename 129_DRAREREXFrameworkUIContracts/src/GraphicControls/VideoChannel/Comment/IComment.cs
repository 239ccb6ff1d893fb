namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment
{
    using Norvivio.Bl.Events;
    using Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.StaticPrimitive;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using System;
    using System.Drawing;

    /// <summary>
    /// Represent a camera archive note.
    /// </summary>
    public interface IComment
    {
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        Guid Id { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is protect.
        /// </summary>
        /// <value>
        /// true if this instance is protect; otherwise, false.
        /// </value>
        bool IsProtect { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is all.
        /// </summary>
        /// <value>
        /// true if this instance is all; otherwise, false.
        /// </value>
        bool IsAll { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is confidentional.
        /// </summary>
        /// <value>
        /// true if this instance is confidentional; otherwise, false.
        /// </value>
        bool IsConfidentional { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether current comment must be escalated to security
        /// manager.
        /// </summary>
        bool IsEscalate { get; set; }

        /// <summary>
        /// Gets or sets the role.
        /// </summary>
        /// <value>
        /// The role.
        /// </value>
        Guid Role { get; set; }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        /// <value>
        /// The priority.
        /// </value>
        EAlertPriority Priority { get; set; }

        /// <summary>
        /// Gets or sets the end time.
        /// </summary>
        /// <value>
        /// The end.
        /// </value>
        DateTime End { get; set; }

        /// <summary>
        /// Gets or sets the begin time.
        /// </summary>
        /// <value>
        /// The begin.
        /// </value>
        DateTime Begin { get; set; }

        /// <summary>
        /// Gets the comment area.
        /// </summary>
        /// <value>
        /// The comment area.
        /// </value>
        RectangleF CommentArea { get; }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        string Text { get; }

        /// <summary>
        /// Gets the primitive.
        /// </summary>
        /// <value>
        /// The primitive.
        /// </value>
        ICommentPrimitive Primitive { get; }

        /// <summary>
        /// Gets the alpha.
        /// </summary>
        /// <value>
        /// The alpha.
        /// </value>
        byte Alpha { get; }

        /// <summary>
        /// Gets the name of the user.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        string User { get; }

        /// <summary>
        /// Gets the serialized geometry of the comment's drawn shape. It has the same type as
        /// ICommentPrimitive.Info, so the shape can be rebuilt from this value without holding the
        /// live Primitive. Primitive implements IDisposable, which is one reason to keep a plain
        /// value for storage. This contract does not say whether the value is a copy or tracks
        /// later edits to the shape.
        /// </summary>
        CommentPrimitiveSerializationInfo GeometryInfo { get; }
    }
}
