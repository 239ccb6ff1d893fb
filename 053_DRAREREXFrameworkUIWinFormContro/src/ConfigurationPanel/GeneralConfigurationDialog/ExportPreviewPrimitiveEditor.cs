/*
 * Lets the user place three labelled rectangles inside a preview by dragging their edges or
 * bodies. The labels are the snapshot, comment and timestamp position strings. Each area's
 * placement is kept as fractions of this control's size in _rects, and the pixel Bounds of the
 * matching button in _areas are derived from it by fromRelative. The button's Tag holds the index
 * shared by both arrays. While the mouse is not captured, moving it hit-tests the areas and picks
 * a drag type and cursor. A press captures the mouse, later moves reshape the chosen button in
 * pixels, and release writes the result back as fractions and passes this control to AreaDragged
 * through Call.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    using Button = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button;
    public class ExportPreviewPrimitiveEditor : UniversalWidget
    {
        /// <summary>
        /// Disabled frame that covers the whole control; OnSizeChanged keeps its size equal to the
        /// control's.
        /// </summary>
        private readonly Button border;

        /// <summary>
        /// Index 0 is the image area, 1 the comment area and 2 the timestamp area, matching _rects
        /// and the Tag set in the constructor.
        /// </summary>
        private readonly Button[] _areas = new [] {new Button("TextBox.MultiBox", false, false, false, true), new Button("TextBox.MultiBox", false, false, false, true), new Button("TextBox.MultiBox", false, false, false, true)};
        public RectangleF ImageArea
        {
            get => _rects[0];
            // Stores the fractions first, then converts them with the current Size. For example,
            // with Size 200x100, the value (0.1, 0.2, 0.5, 0.5) gives pixel bounds (20, 20, 100,
            // 50).
            set => _areas[0].Bounds = fromRelative(_rects[0] = value);
        }

        /// <summary>
        /// Placements as fractions of Size, the source of truth that survives resizing; pixel
        /// bounds are recomputed from these.
        /// </summary>
        private readonly RectangleF[] _rects = new [] {RectangleF.Empty, RectangleF.Empty, RectangleF.Empty};
        public RectangleF CommentArea
        {
            get => _rects[1];
            set => _areas[1].Bounds = fromRelative(_rects[1] = value);
        }

        public RectangleF TimestampArea
        {
            get => _rects[2];
            set => _areas[2].Bounds = fromRelative(_rects[2] = value);
        }

        private readonly IResourceManager _resourceManager;
        private Point _mouseDownLocation;
        /// <summary>
        /// Pixel bounds of the hovered area captured before the press; drag offsets are applied to
        /// this rather than to the live bounds, so the movement does not compound.
        /// </summary>
        private Rectangle _startBounds;
        private DragType _dragType;
        private UniversalWidget _movingArea;
        protected override void OnSizeChanged()
        {
            base.OnSizeChanged();

            border.Size = Size;
            // Rescales every area from its stored fractions, using the Tag to find its entry in
            // _rects.
            _areas.ForEach(o => o.Bounds = fromRelative(_rects[(int)o.Tag]));
        }

        public EventHandler AreaDragged;
        public ExportPreviewPrimitiveEditor()
        {
            border = new Button("TextBox.Border", false, false, false, true);
            border.IsEnabled = false;
            Controls.Add(border);
            _resourceManager = ServiceLocator.GetInstance<IResourceManager>();
            // These tags are the indexes every later lookup into _rects and text relies on.
            _areas[0].Tag = 0;
            _areas[1].Tag = 1;
            _areas[2].Tag = 2;
            string[] text = new[] { StringResources.ExportSettingsEditor_PDFSnapshotPosition, StringResources.ExportSettingsEditor_PDFCommentPosition, StringResources.ExportSettingsEditor_PDFTimestampPosition };
            _areas.ForEach(o =>
            {
                o.Text = text[(int)o.Tag];
                // Areas are disabled so that mouse handling stays with this control's own
                // overrides.
                o.IsEnabled = false;
                Controls.Add(o);
            });
        }

        private Rectangle fromRelative(RectangleF rect)
        {
            // Fractions are multiplied by the current size and truncated to whole pixels.
            return new Rectangle((int)(Size.Width * rect.Left), (int)(Size.Height * rect.Top), (int)(Size.Width * rect.Width), (int)(Size.Height * rect.Height));
        }

        private RectangleF toRelative(Rectangle rect)
        {
            // Inverse of fromRelative. The float casts keep the division fractional, so a left
            // edge of 20 in a width of 200 gives 0.1.
            return new RectangleF((float)rect.Left / Size.Width, (float)rect.Top / Size.Height, (float)rect.Width / Size.Width, (float)rect.Height / Size.Height);
        }

        protected override void OnMouseUp(ChainedMouseEventArgs e)
        {
            Capture = false;
            if (_movingArea == null) return;
            // Commits the dragged pixel bounds back to fractions, so the next resize keeps the
            // user's placement.
            _rects[(int)_movingArea.Tag] = toRelative(_movingArea.Bounds);
            AreaDragged.Call(this);
            if (_dragType == DragType.LOCATION)
            {
                // Swaps the drag-hand cursor set on press back to the hover cursor.
                UpdateDragCursor();
            }
        }

        protected override void OnMouseDown(ChainedMouseEventArgs e)
        {
            Capture = true;
            _mouseDownLocation = e.Location;
            if (_dragType == DragType.LOCATION)
            {
                this.SetCursor(_resourceManager.Cursors.DragHand);
            }
        }

        protected override void OnMouseMove(ChainedMouseEventArgs e)
        {
            if (!Capture)
            {
                // Hover hit test. Every area is checked in array order, so when several match, the
                // last one wins.
                _dragType = DragType.NOTHING;
                _areas.ForEach(o =>
                {
                    var dragType = getDragType(o.Bounds, e.Location);
                    if (dragType != DragType.NOTHING)
                    {
                        _dragType = dragType;
                        _movingArea = o;
                        _startBounds = o.Bounds;
                    }
                });
                UpdateDragCursor();
            }
            if (Capture && _movingArea != null && _dragType != DragType.NOTHING)
            {
                Rectangle bounds = _movingArea.Bounds;
                // Left-edge drag moves X by the mouse delta and shrinks Width by the same amount,
                // so the right edge stays put. For example, a start of X=20, W=100 with the mouse
                // moved from x=22 to x=30 gives X=28, W=92, keeping the right edge at 120.
                if ((_dragType & DragType.WIDTH_LEFT) == DragType.WIDTH_LEFT) bounds = new Rectangle(_startBounds.X + e.Location.X - _mouseDownLocation.X, _movingArea.Bounds.Y, _startBounds.Width - e.Location.X + _mouseDownLocation.X, _movingArea.Bounds.Height);
                if ((_dragType & DragType.HEIGHT_TOP) == DragType.HEIGHT_TOP) bounds = new Rectangle(bounds.X, _startBounds.Y + e.Location.Y - _mouseDownLocation.Y, bounds.Width, _startBounds.Height - e.Location.Y + _mouseDownLocation.Y);
                if ((_dragType & DragType.WIDTH_RIGHT) == DragType.WIDTH_RIGHT) bounds = new Rectangle(bounds.X, bounds.Y, _startBounds.Width + e.Location.X - _mouseDownLocation.X, bounds.Height);
                if ((_dragType & DragType.HEIGHT_BOTTOM) == DragType.HEIGHT_BOTTOM) bounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, _startBounds.Height + e.Location.Y - _mouseDownLocation.Y);
                // The result is clipped to Bounds, and a shape of 10 pixels or less in either
                // dimension is rejected, leaving the previous bounds in place.
                bounds = Rectangle.Intersect(Bounds, bounds);
                if (bounds.Width > 10 && bounds.Height > 10)
                {
                    _movingArea.Bounds = bounds;
                }
                // A body drag moves the area by the mouse delta, clamped so it stays fully between
                // 0 and the control's width and height.
                if (_dragType == DragType.LOCATION) _movingArea.Location = new Point(Math.Max(0, Math.Min(_startBounds.X + e.Location.X - _mouseDownLocation.X, Width - _movingArea.Bounds.Width)), Math.Max(0, Math.Min(_startBounds.Y + e.Location.Y - _mouseDownLocation.Y, Height - _movingArea.Bounds.Height)));
            }
        }

        private void UpdateDragCursor()
        {
            // Two-flag combinations are tested first, so corner grips get diagonal cursors before
            // single edges fall through to SizeWE or SizeNS.
            if ((_dragType & DragType.WIDTH_LEFT) != 0 && (_dragType & DragType.HEIGHT_TOP) != 0 || (_dragType & DragType.WIDTH_RIGHT) != 0 && (_dragType & DragType.HEIGHT_BOTTOM) != 0)
            {
                this.SetCursor(Cursors.SizeNWSE);
            }
            else if ((_dragType & DragType.WIDTH_LEFT) != 0 && (_dragType & DragType.HEIGHT_BOTTOM) != 0 || (_dragType & DragType.WIDTH_RIGHT) != 0 && (_dragType & DragType.HEIGHT_TOP) != 0)
            {
                this.SetCursor(Cursors.SizeNESW);
            }
            else if ((_dragType & DragType.WIDTH_LEFT) != 0 || (_dragType & DragType.WIDTH_RIGHT) != 0)
            {
                this.SetCursor(Cursors.SizeWE);
            }
            else if ((_dragType & DragType.HEIGHT_BOTTOM) != 0 || (_dragType & DragType.HEIGHT_TOP) != 0)
            {
                this.SetCursor(Cursors.SizeNS);
            }
            else if (_dragType == DragType.LOCATION)
            {
                this.SetCursor(_resourceManager.Cursors.Hand);
            }
            else
            {
                this.SetCursor(Cursors.Default);
            }
        }

        private DragType getDragType(Rectangle bounds, Point location)
        {
            DragType dragType = DragType.NOTHING;
            // Each edge has a 10-pixel band centred on it. For bounds (20, 20, 100, 50), point
            // (18, 30) lies in the left band x 15–24 and yields WIDTH_LEFT; a point in two bands
            // gets both flags, which marks a corner.
            if (new Rectangle(bounds.Left - 5, bounds.Top, 10, bounds.Height).Contains(location)) dragType |= DragType.WIDTH_LEFT;
            if (new Rectangle(bounds.Right - 5, bounds.Top, 10, bounds.Height).Contains(location)) dragType |= DragType.WIDTH_RIGHT;
            if (new Rectangle(bounds.Left, bounds.Top - 5, bounds.Width, 10).Contains(location)) dragType |= DragType.HEIGHT_TOP;
            if (new Rectangle(bounds.Left, bounds.Bottom - 5, bounds.Width, 10).Contains(location)) dragType |= DragType.HEIGHT_BOTTOM;

            // A move is chosen only inside the area and away from all edge bands.
            if (dragType == DragType.NOTHING && bounds.Contains(location)) dragType = DragType.LOCATION;

            return dragType;
        }

        /// <summary>
        /// Bit flags so that one edge from each axis can combine into a corner drag.
        /// </summary>
        [Flags]
        enum DragType
        {
            NOTHING = 0,
            LOCATION = 1,
            WIDTH_LEFT = 2,
            WIDTH_RIGHT = 4,
            HEIGHT_TOP = 8,
            HEIGHT_BOTTOM = 16,
        }
    }
}
