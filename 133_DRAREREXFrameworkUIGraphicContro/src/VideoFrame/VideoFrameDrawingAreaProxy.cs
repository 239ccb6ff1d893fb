using System;
using System.Collections.Generic;
using System.Drawing;
using Norvivio.Bl.Layout;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    /// <summary>
    /// The drawing area a video frame hands out: it stays the same object while the frame swaps the
    /// area behind it (digital zoom, dewarping), so holders of DrawingArea keep their subscriptions.
    /// </summary>
    public class VideoFrameDrawingAreaProxy : IVideoFrameDrawingArea
    {
        private readonly IWidget _frame;
        private IVideoFrameDrawingArea _area;

        public VideoFrameDrawingAreaProxy(IWidget frame)
        {
            _frame = frame;
        }

        public void SetVideoFrameDrawingArea(IVideoFrameDrawingArea area)
        {
            if (_area != null)
            {
                _area.SizeChanged -= area_SizeChanged;
                _area.Invalidated -= area_Invalidated;
                _area.InitializationCompleted -= area_InitializationCompleted;
                _area.OffsetChanged -= area_OffsetChanged;
            }
            _area = area;
            if (_area != null)
            {
                _area.SizeChanged += area_SizeChanged;
                _area.Invalidated += area_Invalidated;
                _area.InitializationCompleted += area_InitializationCompleted;
                _area.OffsetChanged += area_OffsetChanged;
            }
        }

        public event EventHandler SizeChanged;
        public event EventHandler Invalidated;
        public event EventHandler InitializationCompleted;
        public event EventHandler OffsetChanged;

        public bool IsInitialized => _area.IsInitialized;
        public VideoParameters.Types.EAspectRatioType AspectRatioType { get => _area.AspectRatioType; set => _area.AspectRatioType = value; }
        public bool KeepAspectRatio => _area.KeepAspectRatio;
        public Size Offset => _area.Offset;
        public Size GetVideoSize() => _area.GetVideoSize();
        public bool RestrictByAreaBounds { get => _area.RestrictByAreaBounds; set => _area.RestrictByAreaBounds = value; }
        public bool IsSimpleDetectorsDrawing => _area.IsSimpleDetectorsDrawing;
        public bool IsPointValid(int x, int y) => _area.IsPointValid(x, y);
        public Rectangle GetVideoRectangle() => _area.GetVideoRectangle();
        public IEnumerable<PointF> TransformCoordinatesForQuery(IEnumerable<PointF> vertices) => _area.TransformCoordinatesForQuery(vertices);
        public void SetOffset(int x, int y) => _area.SetOffset(x, y);
        public Point GetZoomedAbsoluteCoord(PointF relCoord, out bool success, bool fit = false, bool useCameraTransform = false) => _area.GetZoomedAbsoluteCoord(relCoord, out success, fit, useCameraTransform);
        public PointF GetInputRelativeCoord(int absXcoord, int absYcoord, out bool success, bool fit = false, bool useCameraTransform = false) => _area.GetInputRelativeCoord(absXcoord, absYcoord, out success, fit, useCameraTransform);
        public PointF GetInputRelativeCoord(Point absCoord, out bool success, bool fit = false, bool useCameraTransform = false) => _area.GetInputRelativeCoord(absCoord, out success, fit, useCameraTransform);
        public Rectangle GetZoomedRectForRelativeRect(RectangleF relativeRect) => _area.GetZoomedRectForRelativeRect(relativeRect);
        public void Invalidate() => _area.Invalidate();

        public void Dispose()
        {
            var area = _area;
            SetVideoFrameDrawingArea(null);
            area?.Dispose();
        }

        private void area_SizeChanged(object sender, EventArgs e) => CallHelper.Call(SizeChanged, this);
        private void area_Invalidated(object sender, EventArgs e) => CallHelper.Call(Invalidated, this);
        private void area_InitializationCompleted(object sender, EventArgs e) => CallHelper.Call(InitializationCompleted, this);
        private void area_OffsetChanged(object sender, EventArgs e) => CallHelper.Call(OffsetChanged, this);
    }
}
