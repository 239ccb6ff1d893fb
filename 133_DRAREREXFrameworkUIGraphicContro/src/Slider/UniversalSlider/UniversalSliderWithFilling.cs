using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.GraphicControls.Slider.UniversalSlider
{
    /// <summary>
    /// Additional style for UniversalSliderWithFilling
    /// </summary>
    [Serializable]
    public class UniversalSliderWithFillingStyle
    {
        /// <summary>
        /// Gets or sets the name of the image for the slider for minimum value.
        /// </summary>
        public string SliderImageForMinimumValue { get; set; }

        /// <summary>
        /// Gets or sets the height of the slider filling.
        /// </summary>
        public int SliderFillingHeight { get; set; }

        /// <summary>
        /// Gets or sets the vertical offset of the slider filling.
        /// </summary>
        public int SliderFillingVerticalOffset { get; set; }

        /// <summary>
        /// Gets or sets the name of the image for the slider filling.
        /// </summary>
        public string SliderFillingImage { get; set; }
    }

    /// <summary>
    /// Represents universal slider with filling.
    /// </summary>
    public class UniversalSliderWithFilling : UniversalSlider
    {
        private UniversalSliderWithFillingStyle _fillingStyle;

        /// <summary>
        /// Slider filling image.
        /// </summary>
        protected readonly IImageBox SliderFillingImage;

        /// <summary>
        /// Gets the filling style.
        /// </summary>
        /// <value>The filling style.</value>
        public UniversalSliderWithFillingStyle FillingStyle
        {
            get
            {
                return _fillingStyle;
            }
            set
            {
                _fillingStyle = Guard.ArgumentNotNull(value, nameof(value));
            }
        }

        /// <summary>
        /// The vertical offset of the filling.
        /// </summary>
        protected int SliderFillingVerticalOffset;

        /// <summary>
        /// Constructs a new instance of the <see cref="UniversalSliderWithFilling"/> class.
        /// </summary>
        /// <param name="skinId"></param>
        /// <param name="controlsFactory">The graphic controls factory.</param>
        /// <param name="renderer"></param>
        /// <param name="tooltipText"></param>
        /// <param name="min">The minimum slider value.</param>
        /// <param name="max">The maximum slider value.</param>
        /// <param name="defaultValue">The default slider value.</param>
        public UniversalSliderWithFilling(string skinId,IGraphicControlsFactory controlsFactory, IGraphicControlRenderer renderer, string tooltipText, float min, float max, float defaultValue)
            : base(skinId, controlsFactory, renderer, tooltipText, min, max, defaultValue)
        {
            _fillingStyle = new UniversalSliderWithFillingStyle();
            SliderFillingImage = controlsFactory.CreateImageBox(string.Empty);
            SliderFillingImage.IsEnabled = false;
            // Inserted at index 1 so the filling sits between the track image and the knob in
            // control order.
            Controls.InsertAt(1, SliderFillingImage);
        }

        /// <summary>
        /// Raises the <see cref="E:IGraphicControl.SkinApplied"/> event.
        /// </summary>
        protected override void OnSkinApplied()
        {
            // Set before the base call, because the base calls SetLayoutConstraints and Reset,
            // which read these values.
            SliderFillingImage.Image = FillingStyle.SliderFillingImage;
            SliderFillingImage.ImageLayout = ImageLayoutType.Stretch;
            SliderFillingImage.AutoSize = false;
            // Width starts at zero; the layout stretches the filling from the left edge to the
            // knob's center.
            SliderFillingImage.Size = new Size(0, FillingStyle.SliderFillingHeight);
            SliderFillingVerticalOffset = FillingStyle.SliderFillingVerticalOffset;

            base.OnSkinApplied();
        }

        /// <summary>
        /// Sets the layout constraints.
        /// </summary>
        protected override void SetLayoutConstraints()
        {
            base.SetLayoutConstraints();
            SpringLayout.RemoveLayoutControl(SliderFillingImage);

            SpringLayout.SetConstraint(Edge.Top, SliderFillingImage, SliderFillingVerticalOffset, Edge.Top, SliderImage);
            // The filling starts two pixels left of the work part.
            SpringLayout.SetConstraint(Edge.Left, SliderFillingImage, SliderWorkPartOffset - 2, Edge.Left, SliderImage);

            // The right edge follows the knob's center, so the filling grows and shrinks as the
            // knob moves.
            SpringLayout.SetConstraint(Edge.Right, SliderFillingImage, 0, Edge.HorizontalCenter, ControlButton);
        }

        /// <summary>
        /// Sets the alpha of the control.
        /// </summary>
        /// <param name="alpha">The alpha.</param>
        public override void SetAlpha(byte alpha)
        {
            base.SetAlpha(alpha);
            SliderFillingImage.Alpha = alpha;
        }

        /// <summary>
        /// Updates the view.
        /// </summary>
        protected override void UpdateView()
        {
            base.UpdateView();

            // Without a minimum-value image the track image is never swapped.
            if (FillingStyle.SliderImageForMinimumValue != null)
            {
                // At the minimum the alternative image is shown; at any other value the normal
                // image is restored only if the alternative one is current.
                if ((Value.CompareTo(MinimumValue) == 0) && (SliderImage.Image != FillingStyle.SliderImageForMinimumValue))
                {
                    SliderImage.Image = FillingStyle.SliderImageForMinimumValue;
                }
                else if (Value.CompareTo(MinimumValue) != 0)
                {
                    if (SliderImage.Image == FillingStyle.SliderImageForMinimumValue)
                    {
                        SliderImage.Image = SliderStyle.SliderImage;
                    }
                }
            }
        }
    }
}
