/*
 * Connects a video channel view's export buttons to an editor that draws privacy-mask polygons and
 * an export rectangle. The constructor takes the editor from the view and subscribes to the
 * editor's mouse presses and to both buttons' click and visibility events. Dispose removes the
 * primitives and unsubscribes the same handlers. While a button is shown and toggled on, the
 * editor's live values are reported; while it is hidden, values cached at hide time are reported;
 * while it is toggled off, an empty result is reported.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive.Decorator;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment
{
    public class ExportAreaController : IExportAreaController
    {
        private IExportPrimitiveEditor _editor;
        private readonly IVideoChannelElementsView _view;
        private readonly IGraphicControlsFactory _factory;
        /// <summary>
        /// Snapshot of the editor's mask taken when the mask button stops being visible-and-on;
        /// empty while the mask is shown.
        /// </summary>
        private IEnumerable<PointF[]> _maskCollection;
        /// <summary>
        /// Snapshot of the editor's rectangle taken the same way for the area button.
        /// </summary>
        private RectangleF _exportArea;

        /// <summary>
        /// Mask polygons use one colour for every line kind and a translucent black fill.
        /// </summary>
        private readonly IPrimitiveViewStyle _maskPrimitiveStyle = new PrimitiveViewStyle
        {
            LineWidth = 1,
            InclusionLineColor = PrimitiveViewStyle.COLOR_FOR_PRIVACY_MASK_PRIMITIVE,
            InclusionLineSecondaryColor = PrimitiveViewStyle.COLOR_FOR_PRIVACY_MASK_PRIMITIVE,
            IgnoreLineColor = PrimitiveViewStyle.COLOR_FOR_PRIVACY_MASK_PRIMITIVE,
            IgnoreLineSecondaryColor = PrimitiveViewStyle.COLOR_FOR_PRIVACY_MASK_PRIMITIVE,
            InsideColor = Color.FromArgb(100, 0, 0, 0),
            IsLineDashed = false
        };

        public ExportAreaController(IVideoChannelElementsView view, IZoomController zoomController, IGraphicControlsFactory factory)
        {
            _view = Guard.ArgumentNotNull(view, "view");
            _factory = Guard.ArgumentNotNull(factory, "factory");

            _editor = view.ExportAreaEditor;
            _editor.ZoomController = zoomController;

            _editor.MouseDown += editor_MouseDown;
            _view.ExportMask.Click += buttonMask_VisibleOrToggleChanged;
            _view.ExportArea.Click += buttonArea_VisibleOrToggleChanged;

            _view.ExportMask.VisibleChanged += buttonMask_VisibleOrToggleChanged;
            _view.ExportArea.VisibleChanged += buttonArea_VisibleOrToggleChanged;
        }
        
        public IEnumerable<PointF[]> PrivacyMask
        {
            get
            {
                if (!_view.ExportMask.IsToggleOn)
                {
                    return Enumerable.Empty<PointF[]>();
                }

                // When the editor hides the mask, the snapshot is returned so a hidden but
                // toggled-on button still exports the last drawn polygons.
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

        public void Dispose()
        {
            // Primitives are removed from the shared editor before unsubscribing, since the editor
            // comes from the view and outlives this controller.
            _editor.RemoveExportAreaPrimitive();
            _editor.ClearMaskPrimitives();

            _editor.MouseDown -= editor_MouseDown;
            _view.ExportMask.Click -= buttonMask_VisibleOrToggleChanged;
            _view.ExportArea.Click -= buttonArea_VisibleOrToggleChanged;

            _view.ExportMask.VisibleChanged -= buttonMask_VisibleOrToggleChanged;
            _view.ExportArea.VisibleChanged -= buttonArea_VisibleOrToggleChanged;
        }

        private void editor_MouseDown(object sender, Framework.Utility.ChainedMouseEventArgs e)
        {
            // A press starts a new polygon only when the mask toggle is on and the press is
            // outside all three export buttons, so clicking a button never adds a mask.
            if (!_view.ExportMask.Bounds.Contains(e.Location) &&
                !_view.ExportArea.Bounds.Contains(e.Location) &&
                !_view.ExportStart.Bounds.Contains(e.Location) &&
                _view.ExportMask.IsToggleOn)
            {
                var mask = _factory.PrimitiveFactory.CreatePolygonePrimitive(_editor.DrawingArea, _maskPrimitiveStyle, new List<PointF>(), 3, 100, "");
                // The new polygon receives the same press, so the click that created it is also
                // handled by it.
                mask.ProcessMouseDown(e);

                // The polygon is wrapped in a deletable decorator before the editor stores it.
                var decoratedComment = new DeletablePrimitiveDecorator(mask, _factory);
                _editor.AddMaskPrimitive(decoratedComment);
            }
        }

        private void buttonMask_VisibleOrToggleChanged(object sender, EventArgs e)
        {
            var isMaskVisible = _view.ExportMask.IsVisible && _view.ExportMask.IsToggleOn;
            // The snapshot is read before IsMaskVisible changes, so it holds what the editor
            // showed just before being hidden.
            _maskCollection = isMaskVisible ? Enumerable.Empty<PointF[]>() : _editor.MaskCollection;

            // The editor stays visible while either part is visible. For example, with the mask
            // hidden but the area shown, this stays true.
            _editor.IsVisible = isMaskVisible || _editor.IsAreaVisible;
            _editor.IsMaskVisible = isMaskVisible;
        }

        private void buttonArea_VisibleOrToggleChanged(object sender, EventArgs e)
        {
            var isAreaVisible = _view.ExportArea.IsVisible && _view.ExportArea.IsToggleOn;
            // Same snapshot order as the mask handler, applied to the rectangle.
            _exportArea = isAreaVisible ? RectangleF.Empty : _editor.ExportArea;

            _editor.IsVisible = isAreaVisible || _editor.IsMaskVisible;
            _editor.IsAreaVisible = isAreaVisible;
        }
    }
}
