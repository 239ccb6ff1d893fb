using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.EditablePrimitive;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment.Primitive
{
    /// <summary>
    /// Hosts the editable comment primitive, the comment dialog and the shown comment views, and
    /// routes mouse drags to the editable primitive (the comment generation of
    /// BookmarkPrimitiveEditor).
    /// </summary>
    public class CommentPrimitiveEditor : Widget.Widget, ICommentPrimitiveEditor
    {
        private IEditableCommentPrimitive _primitive;
        private ICommentDialog _dialog;
        private bool _isPrimitiveMoving;
        private readonly IList<ICommentView> _comments;

        public CommentPrimitiveEditor(string skinId,
            IGraphicControlRenderer renderer, IGraphicControlsFactory factory, IVideoFrameDrawingArea drawingArea)
            : base(skinId, renderer, factory.LayerFactory)
        {
            Layer = factory.LayerFactory.GetVideoElementsLayer();

            DrawingArea = Guard.ArgumentNotNull(drawingArea, nameof(drawingArea));
            _comments = new List<ICommentView>();

            // Negative z-order places the editor beneath sibling widgets on the video elements
            // layer.
            ZOrder = -1;
        }

        public IVideoFrameDrawingArea DrawingArea { get; }

        public bool IsAreaActive { get; set; }

        /// <summary>
        /// The point no shape is placed at: the top left corner of the editor.
        /// </summary>
        public Point UndefinedPoint => Point.Empty;

        public IPrimitiveStyle Style { get; set; }

        public override void Dispose()
        {
            if (_dialog != null)
                _dialog.LocationChanged -= dialog_LocationChanged;

            base.Dispose();
        }

        public void Add(ICommentView comment)
        {
            if (_comments.Contains(comment))
                return;

            Controls.Add(comment);
            updateViewPrimitiveLocation(comment);
            _comments.Add(comment);
            comment.Layer = Layer;
        }

        public void Remove(ICommentView comment)
        {
            Controls.Remove(comment);
            _comments.Remove(comment);
        }

        /// <summary>
        /// The old dialog is unsubscribed and removed before the new one is attached, so at most
        /// one dialog listens for moves; null just removes it.
        /// </summary>
        public void SetDialog(ICommentDialog dialog)
        {
            if (_dialog == dialog)
                return;

            if (_dialog != null)
            {
                _dialog.LocationChanged -= dialog_LocationChanged;
                Controls.Remove(_dialog);
                _dialog = null;
            }

            if (dialog != null)
            {
                _dialog = dialog;
                _dialog.LocationChanged += dialog_LocationChanged;
                Controls.Add(_dialog);
                Controls.BringToFront(_dialog);
            }
        }

        /// <summary>
        /// Replacing the primitive disposes the old one and removes its buttons; passing null just
        /// clears it.
        /// </summary>
        public void SetCommentPrimitive(IEditableCommentPrimitive primitive)
        {
            if (_primitive == primitive)
                return;

            if (_primitive != null)
            {
                _primitive.Buttons.ForEach(button => Controls.Remove(button));
                _primitive.Dispose();
                _primitive = null;
            }

            if (primitive == null)
                return;

            _primitive = primitive;
            updateEditablePrimitiveLocation();

            foreach (var button in _primitive.Buttons)
            {
                button.Layer = Layer;
                Controls.Add(button);
            }
        }

        public void UpdateLocations()
        {
            updateEditablePrimitiveLocation();
            _comments.ForEach(updateViewPrimitiveLocation);
        }

        public bool IsPointBelongToEditablePrimitive(Point point)
        {
            return _primitive != null && _primitive.ContainsPoint(point);
        }

        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            if (_primitive != null && Style != null)
                _primitive.Draw(Style);

            foreach (var view in _comments)
            {
                var primitive = view.Primitive;
                if (primitive != null && primitive.IsVisible)
                    primitive.Draw(Style);
            }

            base.OnDraw(graphics, selector);
        }

        protected override void OnMouseUp(ChainedMouseEventArgs e)
        {
            if (_isPrimitiveMoving && !IsAreaActive)
            {
                _isPrimitiveMoving = false;
                Capture = false;
                _primitive.MouseUpProcess(e.Location);
                e.Trapped = true;
            }
            else
            {
                base.OnMouseUp(e);
            }
        }

        protected override void OnMouseDown(ChainedMouseEventArgs e)
        {
            if (IsPointBelongToEditablePrimitive(e.Location) && !IsAreaActive)
            {
                _isPrimitiveMoving = true;
                Capture = true;
                _primitive.MouseDownProcess(e.Location);
                e.Trapped = true;
            }
            else
            {
                base.OnMouseDown(e);
            }
        }

        protected override void OnMouseMove(ChainedMouseEventArgs e)
        {
            if (_isPrimitiveMoving && !IsAreaActive)
            {
                _primitive.MouseMoveProcess(e.Location);
                e.Trapped = true;
            }
            else
                base.OnMouseMove(e);
        }

        protected override void OnSizeChanged()
        {
            UpdateLocations();
            base.OnSizeChanged();
        }

        private void updateEditablePrimitiveLocation()
        {
            if (_primitive != null)
                _primitive.UpdateElementsLocations(_dialog?.Bounds ?? Rectangle.Empty);
        }

        /// <summary>
        /// A view tagged with its comment is placed at the comment's relative location (its size
        /// is kept) and moved back inside the editor; its primitive then follows it.
        /// </summary>
        private void updateViewPrimitiveLocation(ICommentView view)
        {
            if (view.Tag is IComment comment)
            {
                var location = MathHelper.RelativePointToAbsolute(Size, comment.CommentArea.Location, true);
                var bounds = new Rectangle(location, view.Size);
                bounds.X = Math.Max(0, Math.Min(bounds.X, Width - bounds.Width));
                bounds.Y = Math.Max(0, Math.Min(bounds.Y, Height - bounds.Height));
                view.Bounds = bounds;
            }

            var primitive = view.Primitive;
            if (primitive != null && primitive.IsVisible)
                primitive.UpdateElementsLocations(view.Bounds);
        }

        private void dialog_LocationChanged(object sender, EventArgs e)
        {
            updateEditablePrimitiveLocation();
        }
    }
}
