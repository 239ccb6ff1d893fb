/*
 * Provides a widget for editing, over a video frame, one export rectangle and any number of mask
 * polygons. The primitives' buttons and hotspots become child controls on this widget's layer.
 * Their change events are forwarded as one PrimitiveChanged event. Each mouse event must first
 * pass the BeforeMouseEvent veto, then goes to the mask primitives and then to a moving strategy
 * that drags completed masks; only untrapped events reach the base widget. The export rectangle is
 * disposed when hidden and rebuilt when shown, with _lastRect carrying its bounds across, so
 * DrawingArea must be set before the area is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.EditablePrimitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.Utility;
using IGraphicPrimitive = DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive.IGraphicPrimitive;
using RectangleF = System.Drawing.RectangleF;
using Rectangle = System.Drawing.Rectangle;
using MouseEventArgs = DRAREREX.Framework.Utility.ChainedMouseEventArgs;
using Point = System.Drawing.Point;
using PointF = System.Drawing.PointF;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.Dialog
{
    public class ExportPrimitiveEditor : Widget.Widget, IExportPrimitiveEditor
    {
        #region Fields

        /// <summary>
        /// Current export rectangle; null means the area is hidden, which is exactly what
        /// IsAreaVisible reports.
        /// </summary>
        private IEditableBookmarkRectanglePrimitive _exportAreaPrimitive;
        /// <summary>
        /// Masks owned by the editor; while a mask is listed, its handlers are subscribed and its
        /// hotspots are in Controls.
        /// </summary>
        private readonly IList<IGraphicPrimitive> _maskPrimitives;
        /// <summary>
        /// Drags mask primitives; a mask is added only once it reports completion and is taken out
        /// again in removeMaskPrimitive.
        /// </summary>
        private readonly PrimitiveView.MovingPrimitiveStrategy _movingStrategy;
        private readonly DRAREREX.Framework.UI.Contracts.Factories.IGraphicControlsFactory _factory;
        /// <summary>
        /// Style for rectangles created through IsAreaVisible: black with alpha 100 of 255 and a
        /// line width of 2. AddExportAreaPrimitive drops primitives without a Style, so this must
        /// be assigned before adding.
        /// </summary>
        private readonly DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.IPrimitiveStyle _exportAreaPrimitiveStyle = new DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive.PrimitiveStyle
            {
                FirstColor = global::System.Drawing.Color.FromArgb(100, 0, 0, 0),
                LineWidth = 2,
            };
        private IVideoFrameDrawingArea _drawingArea;

        /// <summary>
        /// Bounds used to rebuild the export rectangle; it counts as unset while both width and
        /// height are zero or less.
        /// </summary>
        private RectangleF _lastRect = new RectangleF();

        #endregion

        #region Events

        public event EventHandler PrimitiveChanged;

        /// <summary>
        /// Raised before each mouse down, up or move is handled; a handler that sets Cancel makes
        /// the editor ignore that event.
        /// </summary>
        public event EventHandler<CancelDataEventArgs<MouseEventArgs>> BeforeMouseEvent;

        #endregion

        #region Properties

        public IVideoFrameDrawingArea DrawingArea
        {
            get { return _drawingArea;}
            set 
            { 
                _drawingArea = value;
                // The moving strategy works in the same drawing area, so the setter keeps the two
                // in step.
                _movingStrategy.SetDrawingArea(value);
            }
        }

        /// <summary>
        /// The getter reads the live primitive, or Empty when hidden. The setter only stores the
        /// value; if the area is shown, the primitive is rebuilt from it, and if hidden, it is used
        /// the next time the area is shown.
        /// </summary>
        public RectangleF ExportArea
        {
            get 
            {
                if (null == _exportAreaPrimitive) return RectangleF.Empty;
                return _exportAreaPrimitive.Rectangle; 
            }
            set
            {
                _lastRect = value;
                if (_exportAreaPrimitive != null)
                {
                    RemoveExportAreaPrimitive();
                    // Showing the area again goes through tryCreateExportAreaPrimitive, which
                    // picks up the _lastRect just stored.
                    IsAreaVisible = true;
                }
            }
        }

        public IEnumerable<PointF[]> MaskCollection
        {
            get
            {
                // While every mask is hidden, no polygon is reported, even completed ones.
                if (!IsMaskVisible)
                {
                    return new List<PointF[]>();
                }
                // Only completed masks count; the result is a lazy query over the live list, so it
                // reflects later changes.
                return _maskPrimitives.Where(o => o.IsCompleted).Select(primitive => primitive.VertexArray);
            }
        }

        public bool IsMaskVisible
        {
            // True when at least one mask is visible; an empty list gives false.
            get { return _maskPrimitives.Any(o => o.IsVisible); }
            set
            {
                // Hotspot positions are recomputed after the change.
                _maskPrimitives.ForEach(o => o.IsVisible = value);
                UpdateLocations();
            }
        }

        public bool IsAreaVisible
        {
            get { return _exportAreaPrimitive != null; }

            set
            {
                // Showing an area that is already shown, or hiding one that is already hidden,
                // does nothing.
                if (value && _exportAreaPrimitive == null)
                {
                    var exportAreaPrimitive = tryCreateExportAreaPrimitive();
                    exportAreaPrimitive.Style = _exportAreaPrimitiveStyle;
                    AddExportAreaPrimitive(exportAreaPrimitive);
                }
                else if (!value && _exportAreaPrimitive != null)
                {
                    // Saves the bounds before disposal so that showing the area again restores the
                    // same rectangle.
                    _lastRect = _exportAreaPrimitive.Rectangle;
                    RemoveExportAreaPrimitive();
                }
                    
            }
        }

        private IEditableBookmarkRectanglePrimitive tryCreateExportAreaPrimitive()
        {
            var vr = DrawingArea.GetVideoRectangle();
            // Without saved bounds, a 100x100 square is centred in the video rectangle; for a
            // video rectangle at (0,0) sized 640x480, that gives a square at (270,190).
            var exportArea = isLastRectangleSet()
                ? PrimitiveHelper.GetAbsoluteRectangleByDrawingArea(_lastRect, DrawingArea)
                : new Rectangle(vr.Left + vr.Width / 2 - 50, vr.Top + vr.Height / 2 - 50, 100, 100);

            return _factory.BookmarkPrimitiveFactory.CreateExportAreaPrimitive(exportArea, DrawingArea);
        }

        private Boolean isLastRectangleSet()
        {
            return _lastRect.Width > 0 || _lastRect.Height > 0;
        }

        #endregion

        public override void Dispose()
        {
            // Primitives and their child controls are released before the base widget is disposed.
            RemoveExportAreaPrimitive();
            ClearMaskPrimitives();
            base.Dispose();
        }

        #region IExportPrimitiveEditor

        public void AddExportAreaPrimitive(IEditableBookmarkRectanglePrimitive primitive)
        {
            // Only one export rectangle exists at a time; the old one is disposed even if the new
            // one is then rejected.
            if (_exportAreaPrimitive != null)
            {
                RemoveExportAreaPrimitive();
            }

            // A null primitive, or one with no Style, is ignored, which leaves no export area.
            if (primitive?.Style == null)
            {
                return;
            }

            _exportAreaPrimitive = primitive;
            _exportAreaPrimitive.PrimitiveChanged += exportAreaPrimitive_PrimitiveChanged;
            // Buttons join this widget's layer so they are drawn and hit-tested along with it.
            foreach (var button in primitive.Buttons)
            {
                button.Layer = Layer;
                Controls.Add(button);
            }
        }

        public void RemoveExportAreaPrimitive()
        {
            if (null != _exportAreaPrimitive)
            {
                _exportAreaPrimitive.PrimitiveChanged -= exportAreaPrimitive_PrimitiveChanged;
                // Buttons leave Controls before the primitive is disposed.
                _exportAreaPrimitive.Buttons.ForEach(button => Controls.Remove(button));
                _exportAreaPrimitive.Dispose();
                _exportAreaPrimitive = null;
            }
        }

        public void ClearMaskPrimitives()
        {
            // A buffered iterator is needed because removeMaskPrimitive removes each mask from
            // _maskPrimitives during the loop.
            foreach (var maskPrimitive in _maskPrimitives.CreateBufferedIterator())
            {
                removeMaskPrimitive(maskPrimitive);
                maskPrimitive.Dispose();
            }
        }

        public void AddMaskPrimitive(IGraphicPrimitive maskPrimitive)
        {
            // Null and duplicate masks are ignored, so handlers are never subscribed twice.
            if (maskPrimitive == null || _maskPrimitives.Contains(maskPrimitive))
            {
                return;
            }

            maskPrimitive.HotspotAdded += maskPrimitive_HotspotAdded;
            maskPrimitive.HotspotsRemoved += maskPrimitive_HotspotsRemoved;
            maskPrimitive.RemoveRequested += maskPrimitive_RemoveRequested;
            maskPrimitive.PrimitiveCompleted += maskPrimitive_IsCompleted;
            // Mask changes raise the same PrimitiveChanged event as export area changes.
            maskPrimitive.PrimitiveChanged += exportAreaPrimitive_PrimitiveChanged;

            foreach (var control in maskPrimitive.GetHotspots())
            {
                control.Layer = Layer;
                Controls.Add(control);
            }
            // The mask becomes draggable only later, when maskPrimitive_IsCompleted adds it to the
            // moving strategy.
            _maskPrimitives.Add(maskPrimitive);
        }
        #endregion

        #region protected

        public ExportPrimitiveEditor(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory)
            : base(skinId, renderer, factory.LayerFactory)
        {
            _factory = factory;
            // Buttons and hotspots added later are given this same layer.
            Layer = factory.LayerFactory.GetVideoElementsLayer();
            _maskPrimitives = new List<IGraphicPrimitive>();
            _movingStrategy = new PrimitiveView.MovingPrimitiveStrategy(this, null);
            ZOrder = -1;
        }

        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            // The export rectangle is drawn first, then the visible masks, all before base.OnDraw
            // runs.
            _exportAreaPrimitive?.Draw(_exportAreaPrimitive.Style);

            foreach (var maskPrimitive in _maskPrimitives)
            {
                if (maskPrimitive.IsVisible)
                {
                    maskPrimitive.Draw();
                }
            }

            base.OnDraw(graphics, selector);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {

            if (isMouseEventCanceled(e))
            {
                return;
            }

            // Any mouse-up that is not cancelled releases the capture set in OnMouseDown, which
            // ends move handling.
            Capture = false;
            foreach (var maskPrimitive in _maskPrimitives)
            {
                // Read-only masks get no mouse-up, although OnMouseDown passes mouse-down to every
                // mask.
                if (!maskPrimitive.IsReadOnly)
                {
                    maskPrimitive.ProcessMouseUp(e.Location);
                }
            }

            if (_movingStrategy.ProcessMouseUp(e))
            {
                e.Trapped = true;
            }

            if (!e.Trapped)
            {
                base.OnMouseUp(e);
            }
        }

        public IZoomController ZoomController { get; set; }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (isMouseEventCanceled(e))
            {
                return;
            }

            // A separate copy is used so a trap by one mask can be detected; the first mask that
            // traps it stops the loop.
            var maskPrimitiveMouseEventArgs = new MouseEventArgs(e);
            foreach (var maskPrimitive in _maskPrimitives)
            {
                maskPrimitive.ProcessMouseDown(maskPrimitiveMouseEventArgs);
                if(maskPrimitiveMouseEventArgs.Trapped)
                {
                    e.Trapped = true;
                    break;
                }
            }

            // The moving strategy still gets the mouse-down even when a mask trapped it. Capture
            // is set only when the strategy accepts the press.
            if (_movingStrategy.ProcessMouseDown(e))
            {
                Capture = true;
                e.Trapped = true;
            }

            if (!e.Trapped)
            {
                base.OnMouseDown(e);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Without capture, moves are dropped entirely, not even passed to the base widget.
            if (!Capture || isMouseEventCanceled(e))
            {
                return;
            }

            // Masks get a location passed through FitToInterval against 0 and the widget's Width
            // and Height, while the moving strategy gets the raw event.
            _maskPrimitives.ForEach(graphicPrimitive => graphicPrimitive.ProcessMouseMove(getMouseLocationInsideContainer(e.Location)));
            if (_movingStrategy.ProcessMouseMove(e))
            {
                e.Trapped = true;
                return;
            }

            base.OnMouseMove(e);
        }

        #endregion

        #region Private members

        private void maskPrimitive_IsCompleted(object sender, EventArgs e)
        {
            var primitive = sender as IGraphicPrimitive;
            // Only masks that report IsCompleted become draggable.
            if (primitive != null && primitive.IsCompleted)
            {
                _movingStrategy.AddPrimitive(primitive);
            }
        }

        void maskPrimitive_RemoveRequested(object sender, EventArgs e)
        {
            var primitive = sender as IGraphicPrimitive;
            if (primitive != null)
            {
                removeMaskPrimitive(primitive);
            }
            // Listeners are notified even when the sender is not a graphic primitive.
            CallHelper.Call(PrimitiveChanged, this);
        }
        /// <summary>
        /// Mirrors AddMaskPrimitive: it unsubscribes all five handlers, drops the hotspots from
        /// Controls, disposes the mask and removes it from both the moving strategy and the list.
        /// </summary>
        private void removeMaskPrimitive(IGraphicPrimitive primitive)
        {
            primitive.HotspotAdded -= maskPrimitive_HotspotAdded;
            primitive.HotspotsRemoved -= maskPrimitive_HotspotsRemoved;
            primitive.RemoveRequested -= maskPrimitive_RemoveRequested;
            primitive.PrimitiveCompleted -= maskPrimitive_IsCompleted;
            primitive.PrimitiveChanged -= exportAreaPrimitive_PrimitiveChanged;

            primitive.GetHotspots().ForEach(hotspot =>Controls.Remove(hotspot));
            primitive.Dispose();
            _movingStrategy.RemovePrimitive(primitive);
            _maskPrimitives.Remove(primitive);
        }

        private void maskPrimitive_HotspotsRemoved(object sender, DataEventArgs<IEnumerable<IGraphicControl>> e)
        {
            // Keeps Controls in step when a mask drops hotspots on its own.
            e.Data.ForEach(control => Controls.Remove(control));
        }

        private void maskPrimitive_HotspotAdded(object sender, DataEventArgs<IGraphicControl> e)
        {
            // New hotspots join this widget's layer, as in AddMaskPrimitive.
            e.Data.Layer = Layer;
            Controls.Add(e.Data);
        }

        private void exportAreaPrimitive_PrimitiveChanged(object o, EventArgs e)
        {
            CallHelper.Call(PrimitiveChanged, this);
        }

        /// <summary>
        /// Passes each coordinate through FitToInterval against 0 and the widget's size, for use as
        /// the mask move location.
        /// </summary>
        private Point getMouseLocationInsideContainer(Point mouseLocation)
        {
            var x = mouseLocation.X.FitToInterval(0, Width);
            var y = mouseLocation.Y.FitToInterval(0, Height);
            return new Point(x, y);
        }

        private bool isMouseEventCanceled(MouseEventArgs e)
        {
            // Every call raises BeforeMouseEvent with new args, so a cancel applies only to this
            // one event.
            var args = new CancelDataEventArgs<MouseEventArgs>(e);
            CallHelper.Call(BeforeMouseEvent, this, args);
            return args.Cancel;
        }

        /// <summary>
        /// Repositions the export rectangle's elements and every mask's hotspots; it is called
        /// after mask visibility or widget size changes.
        /// </summary>
        public void UpdateLocations()
        {
            _exportAreaPrimitive?.UpdateElementsLocations(Rectangle.Empty);
            _maskPrimitives.ForEach(graphicPrimitive => graphicPrimitive.RecalculateLocationOfHotspots());
        }

        protected override void OnSizeChanged()
        {
            // Base size handling runs first, so locations are recomputed against the new size.
            base.OnSizeChanged();

            UpdateLocations();
        }

        #endregion
    }
}
