/*
 * Draws a row of up to ten identical arrow images pointing in one direction, and animates them
 * through a list of frame images. Applying the skin does the setup: it loads the frames, takes the
 * first one as the resting image, sizes every arrow and the widget for the full row, and lays the
 * arrows out edge to edge. Show then makes a leading part of the row visible, in proportion to a
 * value. Each scene-preparation call sets the next frame on all arrows together, either looping or
 * playing once and then falling back to the resting image.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.BusinessLayer.Utility;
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
using System.Linq;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame.PTZ
{
    public sealed class VideoFramePTZArrows : Widget.Widget, IVideoFramePTZArrows
    {
        /// <summary>
        /// Range kept for the visible arrow count; MAX also fixes how many image boxes are created
        /// and how large the widget is.
        /// </summary>
        private const int MIN_ARROWS_SET_COUNT = 1;
        private const int MAX_ARROWS_SET_COUNT = 10;
        /// <summary>
        /// Divisor applied to the scaled value in getArrowsCount; with 1, each tenth of the value
        /// adds one arrow.
        /// </summary>
        private const int ARROWS_IN_SET_COUNT = 1;

        private readonly Edge _direction;
        private readonly SpringLayout _layout;
        private readonly IList<IImageBox> _arrows;

        /// <summary>
        /// Set by StartAnimation and read by ProcessPrepareScene to choose looping over a single
        /// pass.
        /// </summary>
        private bool _isCycled;
        private List<string> _frames;
        /// <summary>
        /// Null until OnSkinApplied, which is also where _frames first becomes non-empty;
        /// StartAnimation and ProcessPrepareScene both check for an empty list before touching it.
        /// </summary>
        private IEnumerator<string> _framesEnumerator;
        /// <summary>
        /// First animation frame, shown while the arrows are at rest.
        /// </summary>
        private string _normalImage;
        private Size _arrowSize;

        #region IVideoFramePTZArrows

        public string AnimationFrames { get; set; }

        #endregion

        /// <summary>
        /// Arrows are created before any skin is applied, so they start without images; their sizes
        /// and layout constraints come from OnSkinApplied.
        /// </summary>
        public VideoFramePTZArrows(string skinId, IUIControlsFactory factory, IGraphicControlRenderer renderer, Edge direction)
            : base(skinId, renderer, factory.LayerFactory)
        {
            _direction = direction;
            IsEnabled = false;
            _layout = new SpringLayout();
            _frames = new List<string>();
            _arrows = new List<IImageBox>(MAX_ARROWS_SET_COUNT);
            createArrows(factory);
            Layout = _layout;
            Layer = factory.LayerFactory.GetVideoElementsLayer();
        }

        public void StartAnimation(bool isCycled = true)
        {
            // Ignored while already animating, so repeated calls do not restart the sequence; also
            // ignored when no frames were loaded.
            if (IsAnimationActive || _frames.Count == 0)
                return;

            _isCycled = isCycled;
            // Rewinds so that a single-pass animation begins again at the first frame.
            _framesEnumerator.Reset();
            IsAnimationActive = true;
        }

        public void StopAnimation()
        {
            IsAnimationActive = false;
            setImage(_normalImage);
        }

        public void Show(bool startAnimation, bool animationCycled, float value)
        {
            IsVisible = true;
            int arrowsCount = getArrowsCount(value);
            // Arrows past the computed count are hidden, not removed, so the layout keeps all ten
            // and only the ones nearest the anchored edge show.
            for (int i = 0; i < _arrows.Count; i++)
                _arrows[i].IsVisible = i < arrowsCount;
            if (startAnimation)
                StartAnimation(animationCycled);
        }

        #region Protected Methods

        protected override void ProcessPrepareScene()
        {
            base.ProcessPrepareScene();
            if (_frames.Count == 0)
            {
                // Nothing to show, so the animation is switched off before the enumerator is used.
                IsAnimationActive = false;
                return;
            }

            if (_isCycled)
            {
                // Looping mode: the cycling helper supplies the next frame, and animation stays
                // active.
                setImage(_framesEnumerator.GetNextByCycle());
                return;
            }

            // Single pass: once MoveNext runs past the last frame, animation is turned off and the
            // resting image replaces the last frame.
            IsAnimationActive = _framesEnumerator.MoveNext();
            setImage(IsAnimationActive ? _framesEnumerator.Current : _normalImage);
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            // The resource set named by AnimationFrames needs at least one entry, since First()
            // throws on an empty list.
            _frames = new List<string>(ResourceManager.GetListOfComponentResources(AnimationFrames));
            _framesEnumerator = _frames.GetEnumerator();
            _normalImage = _frames.First();
            _arrowSize = ResourceManager.GetResourceSize(_normalImage);
            foreach (IImageBox arrow in _arrows)
                arrow.Size = _arrowSize;
            // The widget is sized for all ten arrows, whatever count Show later makes visible; for
            // example, 16x20 arrows pointing left give 160x20.
            Size = getSize(MAX_ARROWS_SET_COUNT);
            setArrowsConstraint();
        }

        #endregion

        #region Private Methods

        private void createArrows(IUIControlsFactory factory)
        {
            for (int i = 0; i < MAX_ARROWS_SET_COUNT; i++)
            {
                IImageBox arrow = factory.CreateImageBox(string.Empty);
                arrow.AutoSize = true;
                arrow.IsEnabled = false;
                arrow.IsVisible = false;
                arrow.Layer = Layer;
                _arrows.Add(arrow);
                Controls.Add(arrow);
            }
        }

        private void setArrowsConstraint()
        {
            _layout.DiscardConstraints();
            if (_arrows.Count <= 0)
                return;
            Edge centralEdge = getCentralEdge();
            Edge nextArrowEdge = getNextArrowEdge();
            // The first arrow is pinned to the widget edge opposite the pointing direction; for
            // Left, that is the Right edge.
            _layout.SetConstraint(centralEdge, _arrows[0], 0, centralEdge, this);
            _layout.SetConstraint(nextArrowEdge, _arrows[0], 0, nextArrowEdge, this);
            // Each later arrow abuts the previous one on the side the arrows point to, so for Left
            // its right edge meets the previous arrow's left edge and the row grows leftward.
            for (int i = 1; i < _arrows.Count; i++)
            {
                _layout.SetConstraint(centralEdge, _arrows[i], 0, centralEdge, this);
                _layout.SetConstraint(nextArrowEdge, _arrows[i], 0, _direction, _arrows[i - 1]);
            }
        }

        private Edge getCentralEdge()
        {
            return isHorizontalArrows() ? Edge.VerticalCenter : Edge.HorizontalCenter;
        }

        /// <summary>
        /// Returns the edge opposite the direction, where the row is anchored.
        /// </summary>
        private Edge getNextArrowEdge()
        {
            switch (_direction)
            {
                case Edge.Left:
                    return Edge.Right;
                case Edge.Top:
                    return Edge.Bottom;
                case Edge.Right:
                    return Edge.Left;
                case Edge.Bottom:
                    return Edge.Top;
                default:
                    Log.Error("Not supported arrow direction");
                    return Edge.HorizontalCenter;
            }
        }

        private int getArrowsCount(float value)
        {
            const int INTERVAL = ARROWS_IN_SET_COUNT;
            // For example, -0.34 gives 3.4, which rounds to 3 and divides by 1 to give 3 arrows. A
            // midpoint such as 0.25 gives 2.5, which Math.Round by default rounds to even, 2. The
            // result is then handed to FitToInterval with bounds 1 and 10.
            int count = (int)Math.Round(Math.Abs(value) * MAX_ARROWS_SET_COUNT) / INTERVAL;
            return MathHelper.FitToInterval(count, MIN_ARROWS_SET_COUNT,
                MAX_ARROWS_SET_COUNT);
        }

        private Size getSize(int arrowsCount)
        {
            // Rows along the horizontal axis add up widths; vertical rows add up heights.
            return isHorizontalArrows()
                ? new Size(_arrowSize.Width * arrowsCount, _arrowSize.Height)
                : new Size(_arrowSize.Width, _arrowSize.Height * arrowsCount);
        }

        private bool isHorizontalArrows()
        {
            return _direction == Edge.Left || _direction == Edge.Right;
        }

        private void setImage(string imageName)
        {
            // Every arrow gets the same frame, so the row animates in step.
            foreach (IImageBox arrow in _arrows)
                arrow.Image = imageName;
        }

        #endregion
    }
}
