/*
 * Lays out the incline slide bar, its slider and the up and down buttons from the scene's
 * top-viewport position and range. All four are shown only in top view. There the bar's length and
 * centre follow the allowed range, the slider follows the current position, and each button is
 * disabled once the position reaches the corresponding end of the range.
 */
namespace DRAREREX.System.Map.AxiomRenderFramework
{
    #region Using

    using global::System;

    using Axiom.Math;

    using Framework.BaseUtils;

    using Framework.Utility;

    using BusinessLayer.Contracts;

    using Contracts;
    using Contracts.Entities;

    #endregion
    
    internal class MapInclineSlideBarControlsConstraints : RelationConstraints
    {
        #region Fields

        private readonly IMapInclineChangeButton _upButton;
        private readonly IMapInclineChangeButton _downButton;
        private readonly IMapPlane _mapPlane;
        private readonly IMapInclineSlideBar _slideBar;
        private readonly IMapInclineSlider _slider;
        
        #endregion Fields


        #region Constructors
        
        public MapInclineSlideBarControlsConstraints(
            IMapInclineChangeButton upButton,
            IMapInclineChangeButton downButton,
            IMapPlane mapPlane,
            IMapInclineSlideBar slideBar, 
            IMapInclineSlider slider)
        {
            _upButton = upButton.ArgumentNotNull("upButton");
            _downButton = downButton.ArgumentNotNull("downButton");
            _mapPlane = mapPlane.ArgumentNotNull("mapPlane");
            _slideBar = slideBar.ArgumentNotNull("slideBar");
            _slider = slider.ArgumentNotNull("slider");

            // All five entities are linked, so this relation covers every one of them.
            LinkedEntityList.AddRange(new ISceneEntity[] { _upButton, _downButton, _mapPlane, _slideBar, _slider });
        }

        #endregion Constructors


        #region RelationConstraints implementation

        public override void Validate()
        {
            IMapScene scene = _mapPlane.Scene;

            bool visible = scene.MapViewMode == MapViewMode.Top;
            _slideBar.IsVisible = visible;
            _slider.IsVisible = visible;
            _upButton.IsVisible = visible;
            _downButton.IsVisible = visible;

            // Outside top view the controls are only hidden, and their positions and enabled
            // states are left as they were.
            if (!visible)
            {
                return;
            }

            // The range is a fraction of the scene height. For a range of 0.2..0.8 and a height of
            // 500, the length is 300, the centre 0.5 and the vertical position (1-0.5)*500 = 250.
            float sliderLength = (scene.MapTopViewportPositionRange.MaxValue - scene.MapTopViewportPositionRange.MinValue) * scene.Height;
            float sliderCenter = (scene.MapTopViewportPositionRange.MaxValue + scene.MapTopViewportPositionRange.MinValue) / 2;
            float sliderCenterVerticalPosition = (1 - sliderCenter) * scene.Height;


            // The bar sits at the right edge, inset by its right margin, at half the scene depth.
            _slideBar.Node.Position = new Vector3(
                scene.Width / 2 - _slideBar.Style.Margins.Right,
                sliderCenterVerticalPosition,
                scene.Depth / 2);

            // The slider is offset from the range centre by the current position in scene units.
            // With a centre of 0.5, a position of 0.3 and a height of 500, the offset is 100.
            _slider.Node.Position = new Vector3(0,
                (sliderCenter - scene.MapTopViewportPosition) * scene.Height,
                1);

            // Buttons sit just beyond both ends of the bar. With length 300, top margin 10 and
            // button height 24: 150+10+12 = 172, so the buttons are at +172 and -172.
            float verticalPosition = sliderLength / 2 + _slideBar.Style.Margins.Top + _upButton.Height / 2;

            _upButton.Node.Position = new Vector3(0, verticalPosition, 0);
            _downButton.Node.Position = new Vector3(0, -verticalPosition, 0);

            // The bar's node is refreshed before the resize so that the new position is already
            // applied when the length changes.
            _slideBar.Node.Update(true, true);
            _slideBar.Resize(_slideBar.Width, sliderLength);

            updateMapInclineChangeButtonsMaterial();
        }

        #endregion RelationConstraints implementation


        #region Private methods

        private void updateMapInclineChangeButtonsMaterial()
        {
            float mapPosition = _mapPlane.Scene.MapTopViewportPosition;
            float maxMapPosition = _mapPlane.Scene.MapTopViewportPositionRange.MaxValue;
            float minMapPosition = _mapPlane.Scene.MapTopViewportPositionRange.MinValue;

            // The down button is disabled at the maximum position and the up button at the
            // minimum, each compared with MathHelper.FloatEqual with 4 as its third argument.
            _downButton.IsEnabled = !MathHelper.FloatEqual(mapPosition, maxMapPosition, 4);
            _upButton.IsEnabled = !MathHelper.FloatEqual(mapPosition, minMapPosition, 4);
        }

        #endregion Private methods
    }
}
