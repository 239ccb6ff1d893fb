namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment.Primitive.Static
{
    using global::System;
    using global::System.Drawing;

    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.StaticPrimitive;

    /// <summary>
    /// Base of the saved (read-only) comment shapes: it keeps the drawing area, the arrow towards
    /// the comment view, and the alpha and highlighting the comment view sets; subclasses resolve
    /// their shape and arrow in screen coordinates.
    /// </summary>
    public abstract class AbstractCommentPrimitive : ICommentPrimitive
    {
        protected readonly IVideoFrameDrawingArea DrawingArea;

        private readonly ICommentPrimitiveRenderer _renderer;

        protected Point ArrowBegin;
        protected Point ArrowEnd;

        protected Rectangle CurrentCommentViewRectangle;

        protected AbstractCommentPrimitive(IVideoFrameDrawingArea drawingArea, ICommentPrimitiveRenderer renderer)
        {
            DrawingArea = drawingArea;
            _renderer = Guard.ArgumentNotNull(renderer, nameof(renderer));
            CurrentCommentViewRectangle = Rectangle.Empty;
            Alpha = byte.MaxValue;
        }

        public abstract CommentPrimitiveSerializationInfo Info { get; }

        public bool IsArrowVisible
        {
            get => _renderer.IsArrowVisible;
            set => _renderer.IsArrowVisible = value;
        }

        public bool IsVisible { get; set; }

        public byte Alpha { get; set; }

        public bool Highlighting { get; set; }

        public abstract void Draw(IPrimitiveStyle style);

        /// <summary>
        /// The comment view moved or the drawing area changed: the shape is resolved again before
        /// the arrow, which reads it.
        /// </summary>
        public void UpdateElementsLocations(Rectangle arrowOwnerRectangle)
        {
            CurrentCommentViewRectangle = arrowOwnerRectangle;
            ResolvePrimitiveToDraw();
            ResolveArrow();
        }

        /// <summary>
        /// A shape with one state for all times keeps it.
        /// </summary>
        public virtual void UpdatePrimitiveByCurrentTime(DateTime time)
        {
        }

        protected abstract void ResolvePrimitiveToDraw();

        protected abstract void ResolveArrow();

        public virtual void Dispose()
        {
        }
    }
}
