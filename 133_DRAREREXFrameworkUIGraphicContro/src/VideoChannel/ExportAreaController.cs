/*
 * Controls the export overlay of a video channel: privacy-mask polygons, an export rectangle and
 * an option to leave chosen tracks unmasked. It wires the view's mask, area, cancel and
 * export-visibly buttons, plus the video frame's move and resize events, to the export editor.
 * Dispose detaches those handlers and clears the editor's primitives. While mask editing is on,
 * mouse presses on the editor start new polygon primitives. PrivacyMask and ExportArea return the
 * editor's live shapes while it shows them, a saved snapshot once editing is hidden, and nothing
 * when the button's toggle is off.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive.Decorator;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
    public class ExportAreaController: IExportAreaController, IDisposable
    {
        private readonly IExportPrimitiveEditor _editor;
        private readonly IVideoChannelElementsView _view;
        private readonly IVideoFrame _videoFrame;
        private readonly IGraphicControlsFactory _factory;
        /// <summary>
        /// Snapshot of the editor's masks, taken when mask editing becomes hidden or untoggled and
        /// emptied while the editor shows masks live.
        /// </summary>
        private IEnumerable<PointF[]> _maskCollection;
        /// <summary>
        /// Snapshot of the editor's export rectangle, handled in the same way as _maskCollection.
        /// </summary>
        private RectangleF _exportArea;
        /// <summary>
        /// Visibility of the export-visibly button at its last change, used to detect the button
        /// reappearing.
        /// </summary>
        private bool _wasVisible;

        /// <summary>
        /// Sets of uint values per string key that stay unmasked. The video frame receives this
        /// same instance while the option is enabled, so clearing it here also clears what the
        /// frame holds.
        /// </summary>
        private readonly IDictionary<string, ISet<uint>> _unmaskedTracks = new Dictionary<string, ISet<uint>>();
        private readonly IPrimitiveViewStyle _maskPrimitiveStyle = new PrimitiveViewStyle
        {
            LineWidth = 1,
            InclusionLineColor = PrimitiveViewStyle.COLOR_FOR_PRIVACY_MASK_PRIMITIVE,
            InclusionLineSecondaryColor = PrimitiveViewStyle.COLOR_FOR_PRIVACY_MASK_PRIMITIVE,
            IgnoreLineColor = PrimitiveViewStyle.COLOR_FOR_PRIVACY_MASK_PRIMITIVE,
            IgnoreLineSecondaryColor = PrimitiveViewStyle.COLOR_FOR_PRIVACY_MASK_PRIMITIVE,
            InsideColor = Color.FromArgb(100, 0, 0, 0),
            IsLineDashed = false,
        };

        public IEnumerable<PointF[]> PrivacyMask
        {
            get
            {
                // With the toggle off there is no mask, whatever the editor or the snapshot hold.
                if (!_view.ExportMask.IsToggleOn)
                {
                    return Enumerable.Empty<PointF[]>();
                }
                // Example: the mask is toggled on and the button is then hidden, so IsMaskVisible
                // becomes false and the snapshot taken at hiding is returned.
                return _editor.IsMaskVisible ? _editor.MaskCollection : _maskCollection;
            }
        }

        public RectangleF ExportArea
        {
            get
            {
                if (!_view.ExportArea.IsToggleOn)
                {
                    return RectangleF.Empty;
                }
                return _editor.IsAreaVisible ? _editor.ExportArea : _exportArea;
            }
        }

        public IDictionary<string, ISet<uint>> UnmaskedTracks => _unmaskedTracks;

        public bool UnmaskObjects { get; private set; }

        public ExportAreaController(IVideoChannelElementsView view, IZoomController zoomController, IGraphicControlsFactory factory)
        {
            _view = view.ArgumentNotNull(nameof(view));
            _factory = factory.ArgumentNotNull(nameof(factory));
            _editor = view.ExportAreaEditor;
            _editor.ZoomController = zoomController;
            _editor.MouseDown += editor_MouseDown;

            // The view's parent must be an IVideoChannelView; otherwise parent is null and reading
            // VideoFrame throws.
            var parent = _view.Parent as IVideoChannelView;
            _videoFrame = parent.VideoFrame;

            // Keeps the editor's bounds matched to the video frame.
            _videoFrame.LocationChanged += videoFrame_BoundsChanged;
            _videoFrame.SizeChanged += videoFrame_BoundsChanged;
            _view.ExportCancel.Click += buttonCancel_Click;

            // Both the checked and the visibility events go to the same handler, because either
            // one changes whether editing is active.
            _view.ExportMask.CheckedChanged += buttonMask_VisibleOrToggleChanged;
            _view.ExportArea.CheckedChanged += buttonArea_VisibleOrToggleChanged;
            _view.ExportMask.VisibleChanged += buttonMask_VisibleOrToggleChanged;
            _view.ExportArea.VisibleChanged += buttonArea_VisibleOrToggleChanged;

            _view.ExportVisibly.CheckedChanged += buttonExportVisibly_Changed;
            _view.ExportVisibly.VisibleChanged += buttonExportVisibly_Changed;
        }

        /// <summary>
        /// Detaches every handler attached in the constructor and removes the area and mask
        /// primitives from the editor.
        /// </summary>
        public void Dispose()
        {
            _editor.RemoveExportAreaPrimitive();
            _editor.ClearMaskPrimitives();
            _editor.MouseDown -= editor_MouseDown;

            if (_videoFrame != null)
            {
                _videoFrame.LocationChanged -= videoFrame_BoundsChanged;
                _videoFrame.SizeChanged -= videoFrame_BoundsChanged;
            }
            _view.ExportCancel.Click -= buttonCancel_Click;
            
            _view.ExportMask.CheckedChanged -= buttonMask_VisibleOrToggleChanged;
            _view.ExportArea.CheckedChanged -= buttonArea_VisibleOrToggleChanged;
            _view.ExportMask.VisibleChanged -= buttonMask_VisibleOrToggleChanged;
            _view.ExportArea.VisibleChanged -= buttonArea_VisibleOrToggleChanged;

            _view.ExportVisibly.CheckedChanged -= buttonExportVisibly_Changed;
            _view.ExportVisibly.VisibleChanged -= buttonExportVisibly_Changed;
        }

        private void editor_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            // Presses on the mask, area or start buttons belong to those buttons and must not
            // start a polygon.
            if (_view.ExportMask.Bounds.Contains(e.Location)
                || _view.ExportArea.Bounds.Contains(e.Location)
                || _view.ExportStart.Bounds.Contains(e.Location))
            {
                return;
            }
            if (_view.ExportMask.IsToggleOn)
            {
                // The new polygon starts with no points and is fed this press as its first, so one
                // click both creates it and begins drawing it.
                var primitive = _factory.PrimitiveFactory.CreatePolygonPrimitive(
                    _editor.DrawingArea,
                    string.Empty, _maskPrimitiveStyle, new List<PointF>(), 3, 100,
                    string.Empty, Color.Empty);
                primitive.ProcessMouseDown(e);
                var deletablePrimitive = new DeletablePrimitiveDecorator(primitive, _factory);
                _editor.AddMaskPrimitive(deletablePrimitive);
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Resets every export setting: shapes, unmask state and all three toggles.
            _editor.ClearMaskPrimitives();
            _editor.ExportArea = RectangleF.Empty;
            UnmaskObjects = false;
            _unmaskedTracks.Clear();
            _view.ExportMask.IsToggleOn = _view.ExportArea.IsToggleOn
                = _view.ExportVisibly.IsToggleOn = false;
        }

        private void buttonExportVisibly_Changed(object sender, EventArgs e)
        {
            var visible = _view.ExportVisibly.IsVisible;
            var enabled = visible && _view.ExportVisibly.IsToggleOn;

            // When the button reappears after being hidden, the earlier unmask state is dropped.
            if (visible && !_wasVisible)
            {
                UnmaskObjects = false;
                _unmaskedTracks.Clear();
            }

            // Example: visible and toggled on gives UnmaskObjects true; visible and off clears it
            // and the tracks; hidden keeps both unchanged but still turns masking off in the frame
            // below.
            if (enabled)
            {
                UnmaskObjects = true;
            }
            else
            {
                if (visible)
                {
                    UnmaskObjects = false;
                    _unmaskedTracks.Clear();
                }
            }

            _wasVisible = visible;

            _videoFrame.ExportMaskingActive = enabled;
            // The frame gets the shared dictionary only while the option is enabled, and null
            // otherwise.
            _videoFrame.UnmaskedTracks = enabled ? _unmaskedTracks : null;
        }

        private void buttonMask_VisibleOrToggleChanged(object sender, EventArgs e)
        {
            var visible = _view.ExportMask.IsVisible && _view.ExportMask.IsToggleOn;
            // The snapshot is read before IsMaskVisible changes. While editing is visible the
            // snapshot is emptied, because PrivacyMask then reads the editor directly.
            _maskCollection = visible ? Enumerable.Empty<PointF[]>() : _editor.MaskCollection;
            // The editor stays visible while either mask or area editing is active.
            _editor.IsVisible = visible || _editor.IsAreaVisible;
            _editor.IsMaskVisible = visible;
            
        }

        private void buttonArea_VisibleOrToggleChanged(object sender, EventArgs e)
        {
            var visible = _view.ExportArea.IsVisible && _view.ExportArea.IsToggleOn;
            // Same snapshot rule as for masks: the rectangle is saved before IsAreaVisible changes
            // and emptied while it is edited live.
            _exportArea = visible ? RectangleF.Empty : _editor.ExportArea;
            _editor.IsVisible = visible || _editor.IsMaskVisible;
            _editor.IsAreaVisible = visible;
        }
        
        private void videoFrame_BoundsChanged(object sender, EventArgs e)
        {
            // The sender is the video frame, whose bounds the editor copies.
            _editor.Bounds = sender.As<IGraphicControl>().Bounds;
        }

    }
}
