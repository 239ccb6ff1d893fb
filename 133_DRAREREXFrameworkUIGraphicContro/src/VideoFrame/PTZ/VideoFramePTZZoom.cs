/*
 * Shows one arrows image centred in the widget and animates it through one of two frame lists,
 * chosen by the sign of a movement. Applying the skin sizes the widget from the resting image and
 * loads both lists. ShowArrows picks a list and starts animation, and each scene-preparation call
 * then sets the next frame, looping or running once. GetZoom maps a pointer to +1 or -1 depending
 * on which half of the widget it falls in.
 */
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.PTZ;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.Utility;
using System.Collections.Generic;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame.PTZ
{
    public class VideoFramePTZZoom : Widget.Widget, IVideoFramePTZZoom
    {
        #region IVideoFramePTZZoom

        public string NormalImage { get; set; }
        public string HoveredImage { get; set; }
        public string ArrowsUpResourceSet { get; set; }
        public string ArrowsDownResourceSet { get; set; }

        #endregion

        private readonly IImageBox _arrowsImage;
        private IList<string> _arrowsUpFrames;
        private IList<string> _arrowsDownFrames;
        /// <summary>
        /// Enumerator over whichever list ShowArrows chose; it is replaced only when no animation
        /// is active.
        /// </summary>
        private IEnumerator<string> _frames;
		private readonly SpringLayout _layout;
        private bool _isCycled;

        public VideoFramePTZZoom(string skinId, IUIControlsFactory factory, IGraphicControlRenderer renderer) : base(skinId, renderer, factory.LayerFactory)
        {
            Layer = factory.LayerFactory.GetVideoElementsLayer();
            // The background starts fully transparent; SetHoveredState switches it between 0 and
            // 255.
            BackgroundAlpha = 0;
            _arrowsImage = factory.CreateImageBox(string.Empty);
            _arrowsImage.Layer = Layer;
            _arrowsImage.ImageLayout = ImageLayoutType.None;
            _arrowsImage.AutoSize = true;
			_arrowsImage.IsEnabled = false;
			Controls.Add(_arrowsImage);
            _layout = new SpringLayout();
            Layout = _layout;
        }

        public float GetZoom(Point point)
        {
            // The upper half returns 1 and the lower half -1. Height / 2 is integer division, so
            // with height 41 the split is at 20 and row 20 already counts as lower.
            return ParentPointToClient(point).Y < Height / 2 ? 1 : -1;
        }

        public void ShowArrows(float move, bool isCycled = true)
        {
            _isCycled = isCycled;
            if (move.FloatCompare(0) > 0)
            {
                // While an animation runs, a new positive or negative move does not switch lists;
                // only _isCycled takes the new value.
                if (!IsAnimationActive)
                {
                    _frames = _arrowsUpFrames.GetEnumerator();
                    // Rewinds so that the first MoveNext lands on the first frame.
                    _frames.Reset();
                    IsAnimationActive = true;
                }
            }
            else if (move.FloatCompare(0) < 0)
            {
                if (!IsAnimationActive)
                {
                    _frames = _arrowsDownFrames.GetEnumerator();
                    _frames.Reset();
                    IsAnimationActive = true;
                }
            }
            else
            {
                // Zero movement stops the animation and shows the resting image.
                IsAnimationActive = false;
                _arrowsImage.Image = NormalImage;
            }
        }

        public void SetHoveredState(bool isHovered)
        {
            // Hovering gives an opaque background and the hovered image; leaving restores
            // transparency and the resting image.
            BackgroundAlpha = isHovered ? (byte)255 : (byte)0;
            _arrowsImage.Image = isHovered ? HoveredImage : NormalImage;
        }

        public void ShowDirection(float move)
        {
            // Static preview: shows the first frame of the matching list without starting
            // animation, so it needs the lists loaded by OnSkinApplied.
            if (move.FloatCompare(0) > 0)
                _arrowsImage.Image = _arrowsUpFrames[0];
            else if (move.FloatCompare(0) < 0)
                _arrowsImage.Image = _arrowsDownFrames[0];
            else
                _arrowsImage.Image = NormalImage;
        }

        protected override void ProcessPrepareScene()
        {
            base.ProcessPrepareScene();
            // Looping mode keeps the animation active and takes the next frame from the cycling
            // helper.
            if (_isCycled)
            {
                _arrowsImage.Image = _frames.GetNextByCycle();
                return;
            }
            IsAnimationActive = _frames.MoveNext();
            // At the end of a single pass, animation turns off and the enumerator is rewound, so
            // the image settles on the first frame rather than the resting image.
            if (!IsAnimationActive)
            {
                _frames.Reset();
                _frames.MoveNext();
            }
            _arrowsImage.Image = _frames.Current;
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            // The widget takes the size of the resting image, and the arrows image is centred
            // within it.
            Size = ResourceManager.GetResourceSize(NormalImage);
            _layout.SetConstraint(Edge.VerticalCenter, _arrowsImage, 0, Edge.VerticalCenter, this);
            _layout.SetConstraint(Edge.HorizontalCenter, _arrowsImage, 0, Edge.HorizontalCenter, this);
            _arrowsImage.Image = NormalImage;
            // The frame lists are loaded only here, so ShowArrows and ShowDirection depend on the
            // skin having been applied.
            _arrowsUpFrames = new List<string>(ResourceManager.GetListOfComponentResources(ArrowsUpResourceSet));
            _arrowsDownFrames = new List<string>(ResourceManager.GetListOfComponentResources(ArrowsDownResourceSet));
        }
    }
}
