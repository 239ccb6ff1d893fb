/*
 * Hosts bookmark views and their shape primitives over a video frame, plus one editable primitive
 * tied to one preview view. Each added view is laid out from its bookmark's relative boundary:
 * sized, centered on the boundary location and clamped inside the widget. Its primitive is then
 * given the view's rectangle. The editable primitive is positioned against the preview's bounds
 * and is repositioned on the preview's LocationChanged, on a size change or on UpdateLocations. A
 * press on the editable primitive starts a drag that captures the mouse and routes move and up
 * events to it until release, unless IsAreaActive is set.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.EditablePrimitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.StaticPrimitive;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using Norvivio.Bl.Bookmarks;
using DRAREREX.BusinessLayer.Utility;
using Norvivio.Bl.Security;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive
{
    public class BookmarkPrimitiveEditor : Widget.Widget, IBookmarkPrimitiveEditor
    {
        private IEditableBookmarkPrimitive _primitive;
        private IBookmarkView _preview;
        private bool _isPrimitiveMoving;
        /// <summary>
        /// Views registered through Add, in insertion order; OnDraw paints their primitives and
        /// UpdateLocations lays them out again.
        /// </summary>
        private readonly IList<IBookmarkView> _bookmarks;

        public BookmarkPrimitiveEditor(string skinId,
            IGraphicControlRenderer renderer, IGraphicControlsFactory factory, IVideoFrameDrawingArea drawingArea)
            : base(skinId, renderer, factory.LayerFactory)
        {
            Layer = factory.LayerFactory.GetVideoElementsLayer();

            DrawingArea = Guard.ArgumentNotNull(drawingArea, nameof(drawingArea));
            _bookmarks = new List<IBookmarkView>();

            ZOrder = -1;
        }

        public IVideoFrameDrawingArea DrawingArea { get; }
        public bool IsAreaActive { get; set; }

        public IPrimitiveStyle Style { get; set; }

        public override void Dispose()
        {
            // Detaches from the current preview so its location events stop reaching this editor
            // once it is disposed.
            if (_preview != null)
                _preview.LocationChanged -= dialog_LocationChanged;

            base.Dispose();
        }

        public void Add(IBookmarkView bookmark)
        {
            // A view that is already registered is ignored, so its CollapsedChanged handler is
            // never attached twice.
            if (_bookmarks.Contains(bookmark))
                return;

            bookmark.CollapsedChanged += bookmark_CollapsedChanged;
            Controls.Add(bookmark);
            // Layout runs once the view is a child control, so it is sized and placed against the
            // current widget size from the start.
            updateViewPrimitiveLocation(bookmark);
            _bookmarks.Add(bookmark);
            bookmark.Layer = Layer;
        }

        public void Remove(IBookmarkView bookmark)
        {
            bookmark.CollapsedChanged -= bookmark_CollapsedChanged;
            bookmark.LocationChanged -= dialog_LocationChanged;
            Controls.Remove(bookmark);
            _bookmarks.Remove(bookmark);
        }

        public void ResetPreview()
        {
            // Only clears the edit flag and forgets the preview; unlike SetPreview it neither
            // removes the view from Controls nor detaches its LocationChanged handler.
            if (_preview != null)
                _preview.Bookmark.IsEdit = false;

            _preview = null;
        }

        public void SetPreview(IBookmarkView preview)
        {
            // Setting the same preview again does nothing, which avoids adding it twice and
            // attaching the handler twice.
            if (_preview == preview)
                return;

            if (_preview != null)
            {
                _preview.LocationChanged -= dialog_LocationChanged;
                Controls.Remove(_preview);
                ResetPreview();
            }

            // Passing null only clears the old preview; a new one is brought to the front so it
            // stacks above the bookmark views.
            if (preview != null)
            {
                _preview = preview;
                _preview.LocationChanged += dialog_LocationChanged;
                Controls.Add(_preview);
                Controls.BringToFront(_preview);
            }
        }

        public void SetPrimitive(IEditableBookmarkPrimitive primitive)
        {
            if (_primitive == primitive)
                return;

            // The old primitive's buttons leave Controls before it is disposed, so no button of a
            // disposed primitive stays a child.
            if (_primitive != null)
            {
                _primitive.Buttons.ForEach(button => Controls.Remove(button));
                _primitive.Dispose();
                _primitive = null;
            }

            if (primitive == null)
                return;

            _primitive = primitive;
            // Positioned against the preview bounds before its buttons are added; with no preview
            // the primitive's locations are left as they are.
            updateEditablePrimitiveLocation();

            foreach (var button in _primitive.Buttons)
            {
                button.Layer = Layer;
                Controls.Add(button);
            }
        }

        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            // The editable primitive is skipped while Style is null, and it is painted before the
            // view primitives; the base call comes last.
            if (_primitive != null && Style != null)
                _primitive.Draw(Style);

            foreach (var view in _bookmarks)
            {
                var primitive = view.Primitive;
                if (primitive != null && primitive.IsVisible)
                    view.Primitive.Draw(Style);
            }

            base.OnDraw(graphics, selector);
        }

        public void UpdateLocations()
        {
            updateEditablePrimitiveLocation();
            _bookmarks.ForEach(updateViewPrimitiveLocation);
        }

        protected override void OnMouseUp(ChainedMouseEventArgs e)
        {
            // Only a drag begun in OnMouseDown ends here; releasing Capture restores normal
            // routing, and Trapped keeps the event from the base handler.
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
            // A drag starts only when a primitive exists, the press falls inside it and
            // IsAreaActive is false; Capture keeps later move and up events coming here.
            if (_primitive != null && _primitive.ContainsPoint(e.Location) && !IsAreaActive)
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

        /// <summary>
        /// Relative boundaries map to new pixel positions when the widget is resized, so every view
        /// and the editable primitive are laid out again.
        /// </summary>
        protected override void OnSizeChanged()
        {
            UpdateLocations();
            base.OnSizeChanged();
        }

        private void updateEditablePrimitiveLocation()
        {
            if (_preview != null)
                _primitive?.UpdateElementsLocations(_preview.Bounds);
        }

        private void updateViewPrimitiveLocation(IBookmarkView bookmarkView)
        {
            // Bounds are settled first, so the primitive then receives the final view rectangle as
            // its arrow owner rectangle.
            checkViewBounds(bookmarkView);

            var primitive = bookmarkView.Primitive;
            if (primitive != null && primitive.IsVisible)
            {
                bookmarkView.Primitive.UpdateElementsLocations(bookmarkView.Bounds);
            }
        }

        private void checkViewBounds(IBookmarkView view)
        {
            var tag = view.Tag;

            // A view whose Tag is not a bookmark keeps its bounds untouched.
            if (!(tag is Norvivio.Bl.Bookmarks.Bookmark bookmark))
                return;

            // A collapsed view keeps its current size; only its position is recomputed below.
            if (!view.IsCollapsed)
            {
                view.Bounds = calculateBounds(bookmark, view);
            }

            var centerF = bookmark.Boundary.Location;
            adjustBookmarkPosition(view, centerF);
        }

        /// <summary>
        /// Boundary X and Y are relative and scaled by widget width and height, while W and H are
        /// used as pixels. Example: widget 800x400, X 0.5, Y 0.25, W 100, H 60 and view 150x40 give
        /// 150x60, left 400-75=325 and top 100-30=70, each then reduced by the style margins.
        /// checkViewBounds recenters the view afterwards, so the size is what carries through.
        /// </summary>
        private Rectangle calculateBounds(Norvivio.Bl.Bookmarks.Bookmark bookmark, IBookmarkView view)
        {
            var boundary = bookmark.Boundary;
            var originalWidth = boundary.W;
            var originalHeight = boundary.H;

            var viewSize = view.Size;
            boundary.W = new[]
            {
                boundary.W,
                viewSize.Width
            }.Max();
            boundary.H = new[]
            {
                boundary.H,
                viewSize.Height
            }.Max();
            // A new bookmark always gets the enlarged size; a saved one keeps it only when the
            // Edit permission check passes, otherwise its original W and H return.
            if (!bookmark.IsNew)
            {
                var checker = SecurityPermissionChecker.CheckBookmarkAccess(EBookmarkAccess.Edit);
                if (!checker)
                {
                    boundary.W = originalWidth;
                    boundary.H = originalHeight;
                }
            }
            var left = (int) (boundary.X * Width - boundary.W / 2);
            var top = (int) (boundary.Y * Height - boundary.H / 2);

            var point = new Point(left, top);
            return new Rectangle(point.X - view.Style.HorizontalMargin, point.Y - view.Style.VerticalMargin, (int) boundary.W, (int) boundary.H);
        }

        /// <summary>
        /// Centers the view on the bookmark's boundary location in absolute pixels and keeps it
        /// inside the widget. Example: widget 800x400, view 200x100, center (760,200) give corner
        /// (660,150); 660+200 exceeds 800, so X becomes 600 and the view lands at (600,150).
        /// </summary>
        private void adjustBookmarkPosition(IBookmarkView view, PointF centerF)
        {
            var rec = view.Bounds;
            var centerPoint = MathHelper.RelativePointToAbsolute(Size, centerF, true);

            // Capping the size first guarantees the view fits, so the right and bottom clamps
            // below never push the corner below zero.
            if (rec.Width > Width)
                rec.Width = Width;
            if (rec.Height > Height)
                rec.Height = Height;

            var topCorner = new Point(centerPoint.X - rec.Width / 2, centerPoint.Y - rec.Height / 2);

            if (topCorner.X < 0)
                topCorner.X = 0;
            else if (topCorner.X + rec.Width > Width)
                topCorner.X = Width - rec.Width;

            if (topCorner.Y < 0)
                topCorner.Y = 0;
            else if (topCorner.Y + rec.Height > Height)
                topCorner.Y = Height - rec.Height;

            rec.Location = topCorner;
            view.Bounds = rec;
        }

        private void dialog_LocationChanged(object sender, EventArgs e)
        {
            updateEditablePrimitiveLocation();
        }

        /// <summary>
        /// Collapsing or expanding changes the view's size, so its layout and its primitive's
        /// location are refreshed.
        /// </summary>
        private void bookmark_CollapsedChanged(object sender, EventArgs e)
        {
            if (sender is IBookmarkView view)
                updateViewPrimitiveLocation(view);
        }
    }
}
