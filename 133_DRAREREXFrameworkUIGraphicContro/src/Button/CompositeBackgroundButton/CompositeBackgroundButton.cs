/*
 * Picks a composite background image and alpha for a button from its current state. The style
 * object holds one image per visual state. Assigning a style redraws the background at once. After
 * that, the base button calls UpdateBackground, which walks a fixed priority: disabled, then
 * pressed, hovered, arrow, checked, and finally normal. Alpha values come from the inherited
 * SimpleButtonStyle, while images come from the composite style, so both styles must be set for a
 * full result.
 */
using System;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.GraphicControls.Button.ImageButton;

namespace DRAREREX.Framework.UI.GraphicControls.Button.CompositeBackgroundButton
{
    /// <summary>
    /// Plain container of one composite image per visual state; any entry may be null, and
    /// UpdateBackground decides what a null means per state.
    /// </summary>
    [Serializable]
    public class CompositeBackgroundButtonStyle : ICompositeBackgroundButtonStyle
    {
        public ICompositeBackgroundImage NormalBackgroundImage { get; set; }
        public ICompositeBackgroundImage DisabledBackgroundImage { get; set; }
        public ICompositeBackgroundImage PressedBackgroundImage { get; set; }
        public ICompositeBackgroundImage HoveredBackgroundImage { get; set; }
        public ICompositeBackgroundImage CheckedBackgroundImage { get; set; }
        public ICompositeBackgroundImage CheckedHoveredBackgroundImage { get; set; }
    }


    public class CompositeBackgroundButton : ImageButton.ImageButton, ICompositeBackgroundButton
    {
        /// <summary>
        /// Null until a style is assigned; while null, UpdateBackground leaves the current
        /// background untouched.
        /// </summary>
        private ICompositeBackgroundButtonStyle _style;

        public CompositeBackgroundButton(string skinId, IGraphicControlsFactory factory, IImageButtonRenderer renderer,
            string textSkinId) : base(skinId, factory, renderer, textSkinId)
        {
        }

        public CompositeBackgroundButton(string skinId, IGraphicControlsFactory factory, IImageButtonRenderer renderer)
            : base(skinId, factory, renderer)
        {
        }

        public ICompositeBackgroundButtonStyle CompositeBackgroundButtonStyle
        {
            get { return _style; }
            // Assigning re-runs UpdateBackground so the new images show without waiting for the
            // next state change.
            set
            {
                _style = value;
                UpdateBackground();
            }
        }

        /// <summary>
        /// Sizing is delegated entirely to the text label, so auto-size follows the label rather
        /// than the background image.
        /// </summary>
        public override bool AutoSize
        {
            get
            {
                return TextLabel.AutoSize;
            }
            set
            {
                TextLabel.AutoSize = value;
            }
        }

        /// <summary>
        /// Order of the branches is the priority: a disabled button shows the disabled image even
        /// when pressed or checked, and pressed outranks hovered.
        /// </summary>
        protected override void UpdateBackground()
        {
            if (CompositeBackgroundButtonStyle == null)
            {
                return;
            }

            // The disabled image is taken as is, with no fallback when it is null.
            if (!IsEnabled)
            {
                CompositeBackgroundImage = CompositeBackgroundButtonStyle.DisabledBackgroundImage;
                BackgroundAlpha = SimpleButtonStyle.BackgroundAlpha.Disabled;
                return;
            }

            if ((State & ButtonState.Pressed) == ButtonState.Pressed)
            {
                // Pressed while checked uses the checked image, but only if one is set; otherwise
                // the plain pressed image is shown.
                if ((State & ButtonState.Checked) == ButtonState.Checked && CompositeBackgroundButtonStyle.CheckedBackgroundImage != null)
                {
                    CompositeBackgroundImage = CompositeBackgroundButtonStyle.CheckedBackgroundImage;
                }
                else
                {
                    CompositeBackgroundImage = CompositeBackgroundButtonStyle.PressedBackgroundImage;
                }
                
                BackgroundAlpha = SimpleButtonStyle.BackgroundAlpha.Pressed;
            }
            else if ((State & ButtonState.Hovered) == ButtonState.Hovered)
            {
                // Same fallback for hover: a checked button without a checked-hover image shows
                // the plain hovered image.
                if ((State & ButtonState.Checked) == ButtonState.Checked && CompositeBackgroundButtonStyle.CheckedHoveredBackgroundImage != null)
                {
                    CompositeBackgroundImage = CompositeBackgroundButtonStyle.CheckedHoveredBackgroundImage;
                }
                else
                {
                    CompositeBackgroundImage = CompositeBackgroundButtonStyle.HoveredBackgroundImage;
                }
                
                BackgroundAlpha = SimpleButtonStyle.BackgroundAlpha.Hovered;
            }
            else if ((State & ButtonState.Arrow) == ButtonState.Arrow)
            {
                    CompositeBackgroundImage = CompositeBackgroundButtonStyle.HoveredBackgroundImage;

                BackgroundAlpha = SimpleButtonStyle.BackgroundAlpha.Hovered;
            }
            else if ((State & ButtonState.Checked) == ButtonState.Checked)
            {
                CompositeBackgroundImage = CompositeBackgroundButtonStyle.CheckedBackgroundImage;
                BackgroundAlpha = SimpleButtonStyle.BackgroundAlpha.Checked;
            }
            else
            {
                CompositeBackgroundImage = CompositeBackgroundButtonStyle.NormalBackgroundImage;
                BackgroundAlpha = SimpleButtonStyle.BackgroundAlpha.Normal;
                // With no normal image, the background colour is cleared so nothing solid shows
                // behind the button.
                if (CompositeBackgroundImage == null)
                    BackgroundColor = global::System.Drawing.Color.Transparent;
            }
        }
    }
}
