/*
 * Contract for the digital zoom of one frame. Initialize binds it to a content receiver. It takes
 * changes as parameter sets, zoom values, areas, centre points or moves. It reports size and
 * position through SizeAndPositionChanged. It is IDisposable.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface IVideoFrameDigitalZoomPresenter : IDisposable
    {
        DigitalZoomParameters CurrentZoomParameters { get; }

        void Initialize(IVideoContentReceiver frame);

        /// <summary>
        /// useRelativeMouseZoom defaults to false when the caller omits it.
        /// </summary>
        void ExecuteZoomParameters(DigitalZoomParameters zoomParameters, bool useRelativeMouseZoom = false);

        Size ZoomedVideoSize { get; }

        Point ZoomedWindowPosition { get; }

        RectangleF ClientRelativeWindow { get; }

        RectangleF GetDisequilibriumClientRelativeWindow { get; }

        float CurrentZoomValue { get; }

        float FinalZoomValue { get; }

        event KeyValueDataEventHandler<Size, Rectangle> SizeAndPositionChanged;

        void NotifyAboutSizeAndPosition();

        void ChangeViewSize(Size viewAspectSize, Size viewClientSize, Size viewMaxSize);

        float GetAnimationDurationForZooming(float oldZoom, float newZoom);

        float GetEquilibratedZoomValue();

        RectangleF GetEquilibratedZoomBounds();

        /// <summary>
        /// The nullable types allow a null point in and a null result out.
        /// </summary>
        PointF? GetRelativeInputPointByOutput(Point? outputPoint);

        RectangleF GetCurrentSizeAndPosition();

        void ExecuteZoom(float newZoom);

        void ExecuteAreaZoom(RectangleF maxBounds);

        void ExecuteZoomByCenterPoint(float zoomValue, PointF zoomPoint);
        /// <summary>
        /// The move is given as the new and the old location, not as an offset.
        /// </summary>
        void ExecuteMove(Point newLocation, Point oldLocation);

        IEnumerable<float> GetZoomSteps();
    }
}
