using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map.AxiomRenderFramework.MapViewModeStates
{
    /// <summary>
    /// The "layout only" state (written from its caller, ControllableMapViewController): the map is closed and the
    /// layout's video channels are shown.
    /// </summary>
    internal class LayoutOnlyState : AbstractMapViewModeState
    {
        public LayoutOnlyState(IMapScene mapScene, ControllableMapViewController mapViewController, IMapAnimationSettings animationSettings, IMapViewModeState prevState)
            : base(MapViewMode.LayoutOnly, mapScene, mapViewController, animationSettings, prevState)
        {
        }

        public override void Apply()
        {
            VideoMonitorView.VideoChannelsVisible = true;
            showWholeLayout();
            base.Apply();
        }

        /// <summary>
        /// Shows the channels again and closes the scene: the closing animation hides it when done, and the layout
        /// takes the whole view again.
        /// </summary>
        public override void Transit()
        {
            VideoMonitorView.VideoChannelsVisible = true;
            base.Transit();
            RunSceneOpeningAnimation(false);
            showWholeLayout();
        }

        /// <summary>
        /// As MapOnlyState does for the map alone: the layout's projection is the whole view, no longer bound to the
        /// map's top edge.
        /// </summary>
        private void showWholeLayout()
        {
            MapScene.XkratorProjection = new RectangleF(0, 0, 1, 1);
            MapScene.RemoveXkratorProjectionConstraints();
        }
    }
}
