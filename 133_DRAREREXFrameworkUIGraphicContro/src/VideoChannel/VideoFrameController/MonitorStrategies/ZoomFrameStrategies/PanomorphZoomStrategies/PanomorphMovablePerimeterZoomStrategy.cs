/*
 * Pairs the lens-based panomorph zoom with a digital zoom: horizontal drag stays with the base
 * strategy, while vertical movement and magnification are carried by the digital strategy. Zoom
 * requests go to the wrapper, are converted into the digital range and re-centred horizontally,
 * and the resulting window position is then pushed back to the wrapper as its video offset. The
 * two private conversions map between the two zoom step ranges, with the digital side limited to
 * 40% of its span.
 */
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Zoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.ZoomFrameStrategies.PanomorphZoomStrategies
{
    public class PanomorphMovablePerimeterZoomStrategy : PanomorphPTZZoomStrategy, IZoomFrameStrategyCommands
    {
        #region Constants
        private const float PANOMORPH_ZOOM_TO_DIGITAL_REDUCE_MULTIPLIER = 0.4f;
        #endregion

        #region Constructors
        public PanomorphMovablePerimeterZoomStrategy(IPanomorphImmerVisionWrapper panomorphWrapper, AnimationZoomStrategy animationStrategy, DigitalZoomStrategy digitalZoomStrategy)
            : base(panomorphWrapper, animationStrategy, digitalZoomStrategy)
        {
            IsAnimationAllowed = true;
        }
        #endregion

        #region IVideoFrameStrategy implementation
        public override DigitalZoomParameters CurrentZoomParameters
        {
            get
            {
                var panomorphParameters = PanomorphWrapper.CurrentZoomParameters;
                // The zoom point comes from the wrapper, but the value is read from the digital
                // strategy and converted back to the lens scale.
                return new DigitalZoomParameters(panomorphParameters.ZoomPoint, convertDigitalZoomToPanomorph(DigitalZoomStrategy.CurrentZoomParameters.ZoomValue));
            }
        }
        public override Size ZoomedVideoSize
        {
            get
            {
                return DigitalZoomStrategy.ZoomedVideoSize;
            }
        }
        public override float GetEquilibratedZoomValue()
        {
            return DigitalZoomStrategy.GetEquilibratedZoomValue();
        }
        /// <summary>
        /// Example: old (10, 20), new (15, 28): the digital strategy is dragged from (15, 20) to
        /// (15, 28), a purely vertical move of 8, so the horizontal component is dropped for it.
        /// </summary>
        public override void ExecuteDrag(Point newLocation, Point oldLocation)
        {
            base.ExecuteDrag(newLocation, oldLocation);
            if (oldLocation.Y != newLocation.Y)
            {
                var newLocation1 = new Point(newLocation.X, oldLocation.Y);
                DigitalZoomStrategy.ExecuteDrag(newLocation, newLocation1);
                ApplyZoomedVideoOffset();
            }
        }
        #endregion

        #region PanomorphPTZZoomStrategy overrides
        protected override void ExecuteZoomParametersInternal(DigitalZoomParameters zoomParameters)
        {
            PanomorphWrapper.ExecuteZoomParameters(zoomParameters);
            // Order matters: the digital window must be set and centred before
            // ApplyZoomedVideoOffset copies its position to the wrapper.
            DigitalZoomStrategy.ExecuteZoomParameters(ConvertZoomParametersToDigitalZoom(zoomParameters), true);
            MoveZoomedFrameToHorizontalCenter();
            ApplyZoomedVideoOffset();
        }
        #endregion

        #region Private methods
        protected void ApplyZoomedVideoOffset()
        {
            // Must run after every change to the digital window so the wrapper's offset matches
            // ZoomedWindowPosition.
            PanomorphWrapper.ZoomedVideoOffset = new Size(DigitalZoomStrategy.ZoomedWindowPosition);
        }
        protected void MoveZoomedFrameToHorizontalCenter()
        {
            float scaledWindowWidth = DigitalZoomStrategy.ClientRelativeWindow.Width * DigitalZoomStrategy.ZoomedVideoSize.Width;
            float offset = DigitalZoomStrategy.ZoomedVideoSize.Width / 2f - scaledWindowWidth / 2f;
            // Example: zoomed width 2000 and relative window width 0.5 give a 1000-wide window and
            // an offset of 500; with position X -500 the sum is 0 and no drag happens, while with
            // X -300 the frame is dragged by -200.
            int offsetInt = (int)offset + DigitalZoomStrategy.ZoomedWindowPosition.X;
            if (offsetInt != 0)
            {
                DigitalZoomStrategy.ExecuteDrag(new Point(-offsetInt, 0), new Point(0, 0));
            }
        }
        protected DigitalZoomParameters ConvertZoomParametersToDigitalZoom(DigitalZoomParameters panomorphParameters)
        {
            return new DigitalZoomParameters(panomorphParameters.ZoomPoint, convertPanomorphZoomToDigitalZoom(panomorphParameters.ZoomValue));
        }
        private float convertPanomorphZoomToDigitalZoom(float panomorphZoom)
        {
            float panomorphMinZoom = GetZoomSteps().First();
            float panomorphMaxZoom = GetZoomSteps().Last();
            float digitalMinZoom = DigitalZoomStrategy.GetZoomSteps().First();
            float digitalMaxZoom = DigitalZoomStrategy.GetZoomSteps().Last();
            float percent = (panomorphZoom - panomorphMaxZoom) / (panomorphMinZoom - panomorphMaxZoom);
            float reversePercent = 1f - percent;
            // Example: lens steps from 10 (first) to 2 (last), digital steps from 1 to 6: lens 2
            // gives percent 0 and result 1 x 0.4 x 5 + 1 = 3, and lens 10 gives percent 1 and
            // result 1.
            float result = reversePercent * PANOMORPH_ZOOM_TO_DIGITAL_REDUCE_MULTIPLIER * (digitalMaxZoom - digitalMinZoom) + digitalMinZoom;
            return result;
        }

        private float convertDigitalZoomToPanomorph(float digitalZoom)
        {
            float panomorphMinZoom = GetZoomSteps().First();
            float panomorphMaxZoom = GetZoomSteps().Last();
            float digitalMinZoom = DigitalZoomStrategy.GetZoomSteps().First();
            float digitalMaxZoom = DigitalZoomStrategy.GetZoomSteps().Last();
            // Maps the reduced digital range linearly back onto the lens range; this applies the
            // reduce multiplier, so the two conversions are inverses.
            float percent = (digitalZoom - digitalMinZoom) / (PANOMORPH_ZOOM_TO_DIGITAL_REDUCE_MULTIPLIER * (digitalMaxZoom - digitalMinZoom));
            float reversePercent = 1f - percent;
            float result = reversePercent * (panomorphMinZoom - panomorphMaxZoom) + panomorphMaxZoom;
            return result;
        }
        #endregion
    }
}
