using System;
using System.Drawing;
using System.Windows.Forms;

using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using ButtonState = DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ButtonState;

using DRAREREX.Framework.UI.GraphicControls.Button;

using DRAREREX.Framework.UI.Contracts.LayoutManager;

using DRAREREX.Framework.UI.Layouts;
using System.Xml.Serialization;

namespace DRAREREX.Framework.UI.GraphicControls.Calendar
{
    /// <summary>
    /// Image names for each half of the button in normal, hovered and pressed states. While Style
    /// is null, the button never changes its images.
    /// </summary>
    [Serializable]
    public class PickerButtonStyle
    {       
        /// <summary>
        /// Topdown - Up button - Increase Value
        /// </summary>
        public string IncreaseImageHovered { get; set; }
        public string IncreaseImagePressed { get; set; }
        public string IncreaseImageNormal { get; set; }

        /// <summary>
        /// DownwardTop - Down button - Decrease Value
        /// </summary>
        public string DecreaseImageHovered { get; set; }
        public string DecreaseImagePressed { get; set; }
        public string DecreaseImageNormal { get; set; }

    }

    /// <summary>
    /// Up/down button made of two image halves. It records the half under the pointer in
    /// IsDirectionPositive, which Picker reads when the Scroller reports a step.
    /// </summary>
    public class PickerButton : SimpleButton
    {
        private IImageBox _increaseImage;
        private IImageBox _decreaseImage;
        private readonly SpringLayout _layout;

        /// <summary>
        /// Constructor for <see cref="PickerButton"/>
        /// </summary>
        public PickerButton(string skinId, IGraphicControlsFactory factory, IGraphicControlRenderer renderer)
            : base(skinId, factory, renderer, "")
        {
            createImages(factory);
            _layout = new SpringLayout();
            Layout = _layout;
            // Counts as increasing until the pointer has been over a half.
            IsDirectionPositive = true;
            setConstraints();
        }

        /// <summary>
        /// Get or sets button style <see cref="PickerButtonStyle"/>
        /// </summary>
        public PickerButtonStyle Style { get; set; }

        /// <summary>
        /// Gets information whether button is pointed to top
        /// </summary>
        public bool IsDirectionPositive { get; private set; }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            setNormalImages();
        }

        public override void ProcessMouseDown(ChainedMouseEventArgs e)
        {
            setImages(e.Location, true);
            base.ProcessMouseDown(e);
        }

        public override void ProcessMouseUp(ChainedMouseEventArgs e)
        {
            setImages(e.Location, false, true);
            base.ProcessMouseUp(e);
        }

        public override void ProcessMouseMove(ChainedMouseEventArgs e)
        {
            setImages(e.Location);
            base.ProcessMouseMove(e);
        }

        public override void ProcessMouseLeave()
        {
            setNormalImages();
            base.ProcessMouseLeave();
        }

        /// <summary>
        /// Changes view of buttons dependent on mouse location
        /// </summary>
        /// <param name="mouseLocation">location where action hapened - with context of parent - scene</param>
        /// <param name="mousePressed">is button pressed down</param>
        /// <param name="mouseReleased">is button released</param>
        /// <returns></returns>
        private void setImages(Point mouseLocation, bool mousePressed = false, bool mouseReleased = false)
        {
            if (Style == null)
            {
                return;
            }

            // Releasing outside the button resets both halves and keeps the last direction.
            if (mouseReleased && !ContainsPoint(mouseLocation))
            {
                setNormalImages();
                return;
            }

            // Only Y is compared, and the increase half is tested first. A point that meets both
            // checks counts as increase; a point that meets neither changes nothing.
            if (mouseLocation.Y < _increaseImage.Bounds.Bottom)
            {// cursor points at up part of button
                IsDirectionPositive = true;
                // Shows the pressed image on mouse down and on moves while State has Hovered.
                // Otherwise, including on release inside the button, it shows the hovered image.
                _increaseImage.Image = mousePressed || (!mouseReleased && (State & ButtonState.Hovered) == ButtonState.Hovered) ? Style.IncreaseImagePressed : Style.IncreaseImageHovered;
                // The other half goes back to normal, so only one half is highlighted.
                _decreaseImage.Image = Style.DecreaseImageNormal;
            }
            else if (mouseLocation.Y > _decreaseImage.Bounds.Top)
            {//cursor points at bottom part of button
                IsDirectionPositive = false;
                _decreaseImage.Image = mousePressed || (!mouseReleased && (State & ButtonState.Hovered) == ButtonState.Hovered) ? Style.DecreaseImagePressed : Style.DecreaseImageHovered;
                _increaseImage.Image = Style.IncreaseImageNormal;
            }
        }

        /// <summary>
        /// Sets normal image to all controls
        /// </summary>
        private void setNormalImages()
        {
            if (Style == null)
            {
                return;
            }

            _decreaseImage.Image = Style.DecreaseImageNormal;
            _increaseImage.Image = Style.IncreaseImageNormal;
        }

        /// <summary>
        /// Creates controls of picker button
        /// </summary>
        private void createImages(IGraphicControlsFactory factory)
        {
            _increaseImage = factory.CreateImageBox(string.Empty);
            _increaseImage.ImageLayout = ImageLayoutType.Center;
            _increaseImage.IsEnabled = false;
            Controls.Add(_increaseImage);
			
	        _decreaseImage = factory.CreateImageBox(string.Empty);
            _decreaseImage.ImageLayout = ImageLayoutType.Center;
            _decreaseImage.IsEnabled = false;
            Controls.Add(_decreaseImage);
        }

        /// <summary>
        /// Sets up constraints for everything
        /// </summary>
        private void setConstraints()
        {
            // setImages uses the resulting image bounds to decide which half the pointer is over.
            _layout.SetConstraint(Edge.Left, _decreaseImage, 0, Edge.Left, this);
            _layout.SetConstraint(Edge.Top, _decreaseImage, 0, Edge.Vertical, this);
            _layout.SetConstraint(Edge.Bottom, _decreaseImage, 0, Edge.Bottom, this);
            _layout.SetConstraint(Edge.Right, _decreaseImage, 0, Edge.Right, this);

            _layout.SetConstraint(Edge.Left, _increaseImage, 0, Edge.Left, this);
            _layout.SetConstraint(Edge.Top, _increaseImage, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Bottom, _increaseImage, 0, Edge.Vertical, this);
            _layout.SetConstraint(Edge.Right, _increaseImage, 0, Edge.Right, this);

        }

    }
}
