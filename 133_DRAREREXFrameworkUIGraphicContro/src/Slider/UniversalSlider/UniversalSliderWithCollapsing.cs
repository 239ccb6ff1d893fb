/*
 * A slider that collapses to a compact look unless the mouse is over it or dragging it, when it
 * shows the full look of its filling base class. The constructor subscribes to global mouse moves.
 * The handler flips IsNormalState, and each real change runs SetState. SetState copies sizes,
 * images and work-part geometry from either SliderStyle/FillingStyle or ExpandingStyle, then lays
 * out and redraws. While collapsed, UpdateView can swap in a separate image for the minimum value.
 * Dispose removes the global subscription.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.GraphicControls.Slider.UniversalSlider
{
    public class UniversalSliderWithCollapsing : UniversalSliderWithFilling
    {
        private readonly IGlobalEvents _globalEvents;
        private UniversalSliderWithCollapsingStyle _expandingStyle;
        private bool _isNormalState;

        public UniversalSliderWithCollapsing(string skinId, IGraphicControlsFactory controlsFactory, IGraphicControlRenderer renderer, string tooltipText,
                                             float min, float max, float defaultValue)
            : base(skinId, controlsFactory, renderer, tooltipText, min, max, defaultValue)
        {
            _expandingStyle = new UniversalSliderWithCollapsingStyle();
            // Starts collapsed; SetState is not called here, so the collapsed geometry is first
            // applied when the skin is applied.
            _isNormalState = false;
            // The handler added here is removed again in Dispose.
            _globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
            _globalEvents.GlobalMouseMove += globalEvents_GlobalMouseMove;
        }

        public UniversalSliderWithCollapsingStyle ExpandingStyle
        {
            get { return _expandingStyle; }
            // Null is rejected; SetState is not called, so a new style shows only after the next
            // state change or skin application.
            set { _expandingStyle = value.ArgumentNotNull("value"); }
        }

        public bool IsNormalState
        {
            get
            {
                return _isNormalState;
            }
            set
            {
                // Guards against rebuilding the layout on every mouse move; SetState runs only on
                // an actual transition.
                if (_isNormalState != value)
                {
                    _isNormalState = value;
                    SetState();
                }
            }
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            // Reapplies the current state after the base class has handled the skin, so the styles
            // SetState reads are in place.
            SetState();
        }

        protected override void UpdateView()
        {
            base.UpdateView();
            // Acts only while collapsed and only if a minimum-value image is configured. At
            // exactly MinimumValue that image is shown. Any other value restores the collapsed
            // image, but only when the minimum-value image is currently showing, so other images
            // are left alone.
            if (!IsNormalState && ExpandingStyle.SliderImageForMinimumValue!=null)
            {
                if (Value.CompareTo(MinimumValue) == 0 && SliderImage.Image != ExpandingStyle.SliderImageForMinimumValue)
                {
                    SliderImage.Image = ExpandingStyle.SliderImageForMinimumValue;
                }
                else if (Value.CompareTo(MinimumValue) != 0 && SliderImage.Image == ExpandingStyle.SliderImageForMinimumValue)
                {
                    SliderImage.Image = ExpandingStyle.SliderImage;
                }
            }

        }

        public override void Dispose()
        {
            _globalEvents.GlobalMouseMove -= globalEvents_GlobalMouseMove;
        }

        protected virtual void SetState()
        {
            if (IsNormalState)
            {
                // The full look takes its outer size from the resource behind the normal slider
                // image and shows the control button.
                Size = ResourceManager.GetResourceSize(SliderStyle.SliderImage);
                ControlButton.SimpleButtonStyle = SliderStyle.ControlButtonStyle;
                ControlButton.Size = SliderStyle.ControlButtonSize;
                ControlButton.IsVisible = true;
                SliderImage.Image = SliderStyle.SliderImage;
                SliderImage.Size = SliderStyle.SliderImageSize;
                SliderFillingImage.Image = FillingStyle.SliderFillingImage;
                SliderFillingImage.ImageLayout = ImageLayoutType.Stretch;
                SliderFillingImage.AutoSize = false;
                SliderFillingImage.Size = new Size(SliderFillingImage.Size.Width, FillingStyle.SliderFillingHeight);

                SliderWorkPartOffset = SliderStyle.SliderWorkPartOffset;
                SliderWorkPartWidth = SliderStyle.SliderWorkPartWidth;
                SliderFillingVerticalOffset = FillingStyle.SliderFillingVerticalOffset;
            }
            else
            {
                // The collapsed look hides the control button with zero size, and takes size,
                // filling and work-part geometry from ExpandingStyle.
                Size = ResourceManager.GetResourceSize(ExpandingStyle.SliderImage);
                ControlButton.Size = Size.Empty;
                ControlButton.IsVisible = false;
                SliderImage.Image = ExpandingStyle.SliderImage;
                SliderImage.Size = ExpandingStyle.SliderImageSize;
                SliderFillingImage.Image = ExpandingStyle.SliderFillingImage;
                SliderFillingImage.ImageLayout = ImageLayoutType.Stretch;
                SliderFillingImage.AutoSize = false;
                SliderFillingImage.Size = new Size(SliderFillingImage.Size.Width, ExpandingStyle.SliderFillingHeight);
                SliderWorkPartOffset = ExpandingStyle.SliderWorkPartOffset;
                SliderWorkPartWidth = ExpandingStyle.SliderWorkPartWidth;
                SliderFillingVerticalOffset = ExpandingStyle.SliderFillingVerticalOffset;
            }

            // Must come after all property changes so layout and the view, including the
            // minimum-value image check, use the new offsets and sizes.
            SetLayoutConstraints();

            UpdateView();
        }

        private void globalEvents_GlobalMouseMove(object sender, GlobalMouseEventArgs e)
        {
            // A hidden slider ignores mouse movement and keeps its current state.
            if (!IsVisible)
            {
                return;
            }

            // Stays expanded while the pointer is over this control (or a control it is an
            // ancestor of), and during a drag even if the pointer leaves; any other move collapses
            // it.
            if (e.ControlWithMouse.IsAncestor(this, true) || MouseMode == MouseMode.Drag)
            {
                if (!IsNormalState)
                {
                    IsNormalState = true;
                }
            }
            else
            {
                if (IsNormalState)
                {
                    IsNormalState = false;
                }
            }
        }
    }
}
