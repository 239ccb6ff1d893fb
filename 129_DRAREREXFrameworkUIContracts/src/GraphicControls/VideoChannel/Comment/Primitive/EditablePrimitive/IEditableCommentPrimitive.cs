namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.EditablePrimitive
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using GraphicControls.Button;
    using GraphicControls.VideoFrame;
    using StaticPrimitive;
    
    /// <summary>
    /// Represents editable comment primitive.
    /// </summary>
    public interface IEditableCommentPrimitive : IDisposable
    {
        /// <summary>
        /// Gets the drawing area.
        /// </summary>
        IVideoFrameDrawingArea DrawingArea { get; }

        /// <summary>
        /// Gets the buttons.
        /// </summary>
        IEnumerable<ISimpleButton> Buttons { get; }

        /// <summary>
        /// Gets the static primitive.
        /// </summary>
        ICommentPrimitive StaticPrimitive { get; }

        /// <summary>
        /// Occurs when the primitive is changed.
        /// </summary>
        event EventHandler PrimitiveChanged;

        /// <summary>
        /// Checks that specified point belongs to comment rectangle.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>True if belongs.</returns>
        bool ContainsPoint(Point point);

        /// <summary>
        /// Updates the elements locations.
        /// </summary>
        /// <param name="arrowOwnerRectangle">The arrow owner rectangle.</param>
        void UpdateElementsLocations(Rectangle arrowOwnerRectangle);

        /// <summary>
        /// Draws the specified style.
        /// </summary>
        /// <param name="style">The style.</param>
        void Draw(IPrimitiveStyle style);

        /// <summary>
        /// Processes mouse up for primitive.
        /// </summary>
        /// <param name="point">The point.</param>
        void MouseUpProcess(Point point);

        /// <summary>
        /// Processes mouse down for primitive.
        /// </summary>
        /// <param name="point">The point.</param>
        void MouseDownProcess(Point point);

        /// <summary>
        /// Processes mouse move for primitive.
        /// </summary>
        /// <param name="point">The point.</param>
        void MouseMoveProcess(Point point);
        /// <summary>
        /// Changes the size of the primitive.
        /// </summary>
        /// <param name="begin">The begin.</param>
        /// <param name="end">The end.</param>
        void ChangeSize(Point begin, Point end);
    }
}
