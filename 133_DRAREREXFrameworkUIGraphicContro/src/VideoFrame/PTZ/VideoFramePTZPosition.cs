/*
 * Combines a cross image with four arrow rows, one on each side, into a direction indicator. The
 * constructor creates the cross and the four rows hidden. Applying the skin gives the cross its
 * resting image and pins each row against its side of the cross. GetMovePoint turns a pointer
 * position into a vector whose components are -1, 0 or 1. ShowDirection or ShowArrows turn a
 * movement vector into visible rows sized by its components, plus a cross image chosen by name
 * from CrossResourceSet.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.PTZ;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame.PTZ
{
    public sealed class VideoFramePTZPosition : Widget.Widget, IVideoFramePTZPosition
    {
        /// <summary>
        /// Skin identifiers handed to the factory for the four arrow rows, one for each Edge
        /// direction.
        /// </summary>
        public const string VIDEO_FRAME_PTZ_LEFT_ARROWS_SKIN_ID = "{5AECE1C6-FA84-45AC-996B-0E4BF6B6D0A1}";
        public const string VIDEO_FRAME_PTZ_TOP_ARROWS_SKIN_ID = "{101DF96B-5014-42EB-BA14-D0AE531A556A}";
        public const string VIDEO_FRAME_PTZ_RIGHT_ARROWS_SKIN_ID = "{389A103F-CC44-42CA-94D4-E3C05ECF8B57}";
        public const string VIDEO_FRAME_PTZ_BOTTOM_ARROWS_SKIN_ID = "{BE4B11D1-6547-4A51-BB5C-C5E39E057F2F}";

        private readonly SpringLayout _layout;
        private IImageBox _crossImage;

        private IVideoFramePTZArrows _leftArrows;
        private IVideoFramePTZArrows _topArrows;
        private IVideoFramePTZArrows _rightArrows;
        private IVideoFramePTZArrows _bottomArrows;

        #region IVideoFramePTZPosition

        /// <summary>
        /// Cross image used when the built direction-specific name is not found in
        /// CrossResourceSet.
        /// </summary>
        public string CrossNormalImage { get; set; }

        /// <summary>
        /// Names of available cross images; updateArrows switches to a built name only if it
        /// appears here.
        /// </summary>
        public IList<string> CrossResourceSet { get; set; }

        public Point MaxAllowedMousePositioningError { get; set; }

        #endregion

        /// <summary>
        /// The cross is added before the arrow rows, so it is the first child control.
        /// </summary>
        public VideoFramePTZPosition(string skinId, IUIControlsFactory factory, IGraphicControlRenderer renderer) : base(skinId, renderer, factory.LayerFactory)
        {
            _layout = new SpringLayout();
            Layout = _layout;
            createCrossControl(factory);
            createArrowsControl(factory);
            Layer = factory.LayerFactory.GetVideoElementsLayer();
        }

        public void ShowDirection(PointF move)
        {
            // Static display: the rows are shown without starting any animation.
            updateArrows(move, false, false);
        }

        public Point GetMovePoint(Point point)
        {
            // Vector from the widget centre, with Y flipped so that up is positive; for example, a
            // 100x100 widget and client point (90, 20) give (40, 30), whose length is 50.
            Point client = ParentPointToClient(point);
            PointF round = new PointF(client.X - Width / 2.0f, Height / 2.0f - client.Y);
            double legth = Math.Sqrt(round.X*round.X + round.Y*round.Y);
            // Acos yields 0..π, measured from the right; negating it for points below the centre
            // spreads angles over -π..π. In the example, acos(0.8) is about 0.64 rad, about 37
            // degrees.
            double angle = Math.Acos(round.X/legth);
            if (round.Y < 0)
                angle *= -1;
            // At the exact centre the length is 0, the division gives NaN, every comparison below
            // fails, and the result stays (0, 0).
            Point move = Point.Empty;

            //top or bottom
            if (angle > Math.PI/8 && angle < Math.PI*7/8)
                move.Y = 1;
            else if (angle > -Math.PI*7/8 && angle < -Math.PI/8)
                move.Y = -1;

            //left or right
            if (angle < Math.PI*3/8 && angle > 0 || angle < 0 && angle > -Math.PI*3/8)
                move.X = 1;
            else if (angle > Math.PI*5/8 && angle < Math.PI || angle > -Math.PI && angle < -Math.PI*5/8)
                move.X = -1;
            // The bands split the circle into eight 45-degree sectors. Y is set more than 22.5
            // degrees away from the horizontal axis, and X more than 22.5 degrees away from the
            // vertical axis, so the example's 37 degrees yields (1, 1), up and right.
            return move;
        }

        public void ShowArrows(PointF move, bool isCycled = true)
        {
            // Animated display; isCycled chooses between looping and a single pass in each row
            // shown.
            updateArrows(move, true, isCycled);
        }

        #region Overridden Methods

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            _crossImage.Image = CrossNormalImage;
            // Constraints refer to the cross and the four rows, which all exist by now because the
            // constructor created them.
            setLayoutConstraints();
        }

        /// <summary>
        /// Bounding box of the plus shape: width is left row + cross + right row, and height is top
        /// row + cross + bottom row; proposedSize is not used.
        /// </summary>
        protected override Size GetPreferredSize(Size proposedSize)
        {
            Size crossSizePreferredSize = _crossImage.PreferredSize;
            Size leftArrowsPreferredSize = _leftArrows.PreferredSize;
            Size topArrowsPreferredSize = _topArrows.PreferredSize;
            Size rightArrowsPreferredSize = _rightArrows.PreferredSize;
            Size bottomArrowsPreferredSize = _bottomArrows.PreferredSize;
            return new Size(leftArrowsPreferredSize.Width + crossSizePreferredSize.Width + rightArrowsPreferredSize.Width,
                topArrowsPreferredSize.Height + crossSizePreferredSize.Height + bottomArrowsPreferredSize.Height);
        }

        #endregion

        #region Private Methods

        private void setLayoutConstraints()
        {
            // The cross sits at the widget centre; each row is centred on the matching axis and
            // butted against its side of the cross.
            _layout.SetConstraint(Edge.HorizontalCenter, _crossImage, 0, Edge.HorizontalCenter, this);
            _layout.SetConstraint(Edge.VerticalCenter, _crossImage, 0, Edge.VerticalCenter, this);

            _layout.SetConstraint(Edge.VerticalCenter, _leftArrows, 1, Edge.VerticalCenter, this);
            _layout.SetConstraint(Edge.Right, _leftArrows, 0, Edge.Left, _crossImage);

            _layout.SetConstraint(Edge.HorizontalCenter, _topArrows, 1, Edge.HorizontalCenter, this);
            _layout.SetConstraint(Edge.Bottom, _topArrows, 0, Edge.Top, _crossImage);

            _layout.SetConstraint(Edge.VerticalCenter, _rightArrows, 1, Edge.VerticalCenter, this);
            _layout.SetConstraint(Edge.Left, _rightArrows, 0, Edge.Right, _crossImage);

            _layout.SetConstraint(Edge.HorizontalCenter, _bottomArrows, 1, Edge.HorizontalCenter, this);
            _layout.SetConstraint(Edge.Top, _bottomArrows, 0, Edge.Bottom, _crossImage);
        }

        /// <summary>
        /// Each row starts hidden and becomes visible only through Show in updateArrows.
        /// </summary>
        private void createArrowsControl(IUIControlsFactory factory)
        {
            _leftArrows = factory.CreateVideoFramePTZArrows(
                VIDEO_FRAME_PTZ_LEFT_ARROWS_SKIN_ID, Edge.Left);
            _leftArrows.IsVisible = false;
            Controls.Add(_leftArrows);

            _topArrows = factory.CreateVideoFramePTZArrows(
                VIDEO_FRAME_PTZ_TOP_ARROWS_SKIN_ID, Edge.Top);
            _topArrows.IsVisible = false;
            Controls.Add(_topArrows);

            _rightArrows = factory.CreateVideoFramePTZArrows(
                VIDEO_FRAME_PTZ_RIGHT_ARROWS_SKIN_ID, Edge.Right);
            _rightArrows.IsVisible = false;
            Controls.Add(_rightArrows);

            _bottomArrows = factory.CreateVideoFramePTZArrows(
                VIDEO_FRAME_PTZ_BOTTOM_ARROWS_SKIN_ID, Edge.Bottom);
            _bottomArrows.IsVisible = false;
            Controls.Add(_bottomArrows);
        }

        private void createCrossControl(IUIControlsFactory factory)
        {
            // Disabled, like the arrow images; its image is assigned in OnSkinApplied and
            // updateArrows.
            _crossImage = factory.CreateImageBox(string.Empty);
            _crossImage.Layer = factory.LayerFactory.GetVideoElementsLayer();
            _crossImage.ImageLayout = ImageLayoutType.None;
            _crossImage.IsEnabled = false;
            _crossImage.AutoSize = true;
            Controls.Add(_crossImage);
        }

        /// <summary>
        /// Places the widget so its centre lands on the given point, using the current Size; for
        /// example, size 200x120 and point (500, 300) give location (400, 240).
        /// </summary>
        public void SetCenterPoint(Point point)
        {
            Location = point - new Size(Size.Width/2, Size.Height/2);
        }

        private void updateArrows(PointF move, bool startAnimation, bool animationCycled)
        {
            // All rows are hidden and stopped first, so a direction dropped since the previous
            // call does not stay on screen or keep animating.
            _bottomArrows.IsVisible = false;
            _topArrows.IsVisible = false;
            _leftArrows.IsVisible = false;
            _rightArrows.IsVisible = false;

            _leftArrows.StopAnimation();
            _rightArrows.StopAnimation();
            _bottomArrows.StopAnimation();
            _topArrows.StopAnimation();

            // The name is built from this prefix plus a vertical suffix, then a horizontal one.
            // For example, move (-0.5, 0.3) gives VideoFramePTZ_Cross_Top_Left and shows the top
            // row with 0.3 (3 arrows) and the left row with -0.5 (5 arrows).
            string image = "VideoFramePTZ_Cross";

            // Negative Y means downward, matching GetMovePoint, where up is positive.
            if (move.Y.FloatCompare(0) < 0)
            {
                image += "_Bottom";
                _bottomArrows.Show(startAnimation, animationCycled, move.Y);
            }
            else if (move.Y.FloatCompare(0) > 0)
            {
                image += "_Top";
                _topArrows.Show(startAnimation, animationCycled, move.Y);
            }

            if (move.X.FloatCompare(0) < 0)
            {
                image += "_Left";
                _leftArrows.Show(startAnimation, animationCycled, move.X);
            }
            else if (move.X.FloatCompare(0) > 0)
            {
                image += "_Right";
                _rightArrows.Show(startAnimation, animationCycled, move.X);
            }

            // A built name that is missing from the set falls back to CrossNormalImage.
            _crossImage.Image = CrossResourceSet.Contains(image) ? image : CrossNormalImage;
        }

        #endregion
    }
}
