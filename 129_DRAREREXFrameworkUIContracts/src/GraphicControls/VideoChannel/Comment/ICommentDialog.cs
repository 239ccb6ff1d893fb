namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment
{
    using Norvivio.Bl.Events;
    using Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
    using DRAREREX.BusinessLayer.Contracts.Security;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using DRAREREX.Framework.Utility;
    using Framework.UI.Contracts.GraphicControls.Widget;

    /// <summary>
    /// Represents dialog of comment.
    /// </summary>
    public interface ICommentDialog : IWidget
    {
        /// <summary>
        /// Gets the header.
        /// </summary>
        /// <value>
        /// The header.
        /// </value>
        IWidget Header
        {
            // Only a getter is declared, so callers can read the header widget but cannot replace
            // it. That suits positioning or dragging code that needs the header's bounds. Changes
            // to the header's contents have to go through the implementation. This contract does
            // not say whether the header may be null.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is protect.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is protect; otherwise, <c>false</c>.
        /// </value>
        bool IsProtect { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is protect visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is protect visible; otherwise, <c>false</c>.
        /// </value>
        bool IsProtectVisible { set; }

        /// <summary>
        /// Gets a value indicating whether this instance is all.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is all; otherwise, <c>false</c>.
        /// </value>
        bool IsAll { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is confidentional.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is confidentional; otherwise, <c>false</c>.
        /// </value>
        bool IsConfidentional { get; }

        /// <summary>
        /// Gets a value that indicates whether guard tour must be stopeed 
        /// and comment must be escalated to security Admin.
        /// </summary>
        bool IsEscalate { get; }

        /// <summary>
        /// Gets the priority.
        /// </summary>
        EAlertPriority Priority { get; }

        /// <summary>
        /// Gets the role.
        /// </summary>
        /// <value>
        /// The role.
        /// </value>
        Guid Role { get; }

        /// <summary>
        /// Gets the rectangle primitive button.
        /// </summary>
        /// <value>
        /// The rectangle primitive button.
        /// </value>
        IToggleButton RectanglePrimitiveButton { get; }

        /// <summary>
        /// Gets the ellips primitive button.
        /// </summary>
        /// <value>
        /// The ellips primitive button.
        /// </value>
        IToggleButton EllipsPrimitiveButton { get; }

        /// <summary>
        /// Gets the point primitive button.
        /// </summary>
        /// <value>
        /// The point primitive button.
        /// </value>
        IToggleButton PointPrimitiveButton { get; }

        /// <summary>
        /// Gets the rectangle mask primitive button.
        /// </summary>
        /// <value>
        /// The rectangle primitive button.
        /// </value>
        IToggleButton RectangleMaskPrimitiveButton { get; }

        /// <summary>
        /// Gets the ellips primitive button.
        /// </summary>
        /// <value>
        /// The ellips primitive button.
        /// </value>
        IToggleButton EllipsMaskPrimitiveButton { get; }

        /// <summary>
        /// Gets the remove primitive button.
        /// </summary>
        /// <value>
        /// The remove primitive button.
        /// </value>
        IToggleButton RemovePrimitiveButton { get; }

        /// <summary>
        /// Gets the text area.
        /// </summary>
        /// <value>
        /// The area.
        /// </value>
        Rectangle TextArea { get; }

        /// <summary>
        /// Gets the rectangle used as the reference when placing the arrow between the dialog and
        /// the drawn shape. It is kept apart from the dialog's own bounds and from TextArea, so
        /// arrow placement can depend on a region other than the whole widget. This value matches
        /// the arrowOwnerRectangle parameter of IEditableCommentPrimitive.UpdateElementsLocations
        /// and ICommentPrimitive.UpdateElementsLocations, and is probably what callers pass there.
        /// When the dialog moves or resizes, the primitives must be given the new rectangle, or the
        /// arrow is drawn from the old spot. The property has no setter, so it changes only when
        /// the dialog's own layout changes.
        /// </summary>
        Rectangle BoundsForCalculateArrow { get; }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        string Text { get; }

        /// <summary>
        /// Gets the alpha.
        /// </summary>
        /// <value>
        /// The alpha.
        /// </value>
        byte Alpha { get; }

        /// <summary>
        /// Gets or sets a value indicating whether [time points active].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [time points active]; otherwise, <c>false</c>.
        /// </value>
        bool TimePointsActive { get; set; }

        /// <summary>
        /// Clears this dialog state.
        /// </summary>
        void Reset();

        /// <summary>
        /// Sets the focus to the text.
        /// </summary>
        void SetFocusOnText();

        /// <summary>
        /// Checks the size of the text.
        /// </summary>
        void CheckSizeOfTextBox();

        /// <summary>
        /// Occurs when must be close.
        /// </summary>
        event EventHandler CloseRequested;

        /// <summary>
        /// Occurs when save is requested.
        /// </summary>
        event EventHandler SaveRequested;

        /// <summary>
        /// Occurs when dialog bounds must be changed.
        /// </summary>
        event DataEventHandler<Rectangle> BoundsChangeRequested;

        /// <summary>
        /// Occurs when add time point is requested.
        /// </summary>
        event EventHandler AddTimePointRequested;

        /// <summary>
        /// Occurs when primitive point must be removed by time.
        /// </summary>
        event DataEventHandler<DateTime> RemovePrimitivePointRequested;

        /// <summary>
        /// Occurs when primitive point is selected.
        /// </summary>
        event DataEventHandler<DateTime> PrimitivePointSelected;

        /// <summary>
        /// Sets the primitive points.
        /// </summary>
        /// <param name="points">The points.</param>
        void SetPrimitivePoints (IEnumerable<DateTime> points);

        /// <summary>
        /// Clears the primitive points.
        /// </summary>
        void ClearPrimitivePoints();

        /// <summary>
        /// Inits the priority and escalate checkbox.
        /// </summary>
        void InitializeEscalate(ISecurityManager securityManager, EAlertPriority priority);
    }
}
