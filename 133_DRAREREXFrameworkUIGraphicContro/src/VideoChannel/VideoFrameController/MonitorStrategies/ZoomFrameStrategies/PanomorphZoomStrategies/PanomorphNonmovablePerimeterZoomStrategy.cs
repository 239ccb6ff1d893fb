/*
 * Drives a panomorph dewarp wrapper and a digital zoom strategy together. Area zooms and zoom
 * parameters go to the wrapper first, then to the digital zoom, and the base class's zoomed-video
 * offset is applied last so it sees both results. A move to a point only resets the wrapper's
 * view; the point itself goes to the digital zoom alone.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.ZoomFrameStrategies.PanomorphZoomStrategies
{
    /// <summary>
    /// стратегия Digital+Panomorph: отличается от базовой только перемещением по Y
    /// </summary>
    public class PanomorphNonmovablePerimeterZoomStrategy : PanomorphMovablePerimeterZoomStrategy
    {
        public PanomorphNonmovablePerimeterZoomStrategy(IPanomorphImmerVisionWrapper panomorphWrapper,
            AnimationZoomStrategy animationStrategy, DigitalZoomStrategy digitalZoomStrategy)
            : base(panomorphWrapper, animationStrategy, digitalZoomStrategy)
        {
            
        }

        public override void ExecuteDrag(Point newLocation, Point oldLocation)
        {
            var delta = Point.Empty;
            // The delta is old minus new, so dragging the pointer right yields a negative X.
            delta.X = oldLocation.X - newLocation.X;
            delta.Y = oldLocation.Y - newLocation.Y; 
            PanomorphWrapper.ExecuteMove(delta);

            if (oldLocation.Y != newLocation.Y)
            {
                // The digital zoom gets a pair of points with the same X, so it sees only the
                // vertical part of the drag; the horizontal part goes to the panomorph wrapper
                // alone.
                var point = new Point(newLocation.X, oldLocation.Y);
                DigitalZoomStrategy.ExecuteDrag(newLocation, point);
                ApplyZoomedVideoOffset();   
            }
        }

        public override bool ExecuteMoveToPoint(Point location, bool resetZoom = false)
        {
            // Nothing happens, and false is returned, until the wrapper reports it is initialized.
            if (PanomorphWrapper.IsInitialized)
            {
                if (resetZoom)
                {
                    PanomorphWrapper.ResetView();
                }
                DigitalZoomStrategy.ExecuteMoveToPoint(location, resetZoom);
                return true;
            }

            return false;
        }

        protected override void ExecuteAreaZoomInternal(RectangleF area)
        {
            PanomorphWrapper.ExecuteAreaZoom(area);
            DigitalZoomStrategy.ExecuteAreaZoom(area, true);

            ApplyZoomedVideoOffset();
        }

        protected override void ExecuteZoomParametersInternal(DigitalZoomParameters zoomParameters)
        {
            PanomorphWrapper.ExecuteZoomParameters(zoomParameters);
            DigitalZoomStrategy.ExecuteZoomParameters(ConvertZoomParametersToDigitalZoom(zoomParameters), true);

            ApplyZoomedVideoOffset();
        }
    }
}
