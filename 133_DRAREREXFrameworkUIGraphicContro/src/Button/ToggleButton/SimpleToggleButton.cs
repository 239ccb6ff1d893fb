/*
 * Toggle button that shows its state by swapping the whole SimpleButtonStyle between an "on" style
 * and an "off" style. The swap happens on each real toggle, including clicks, because the base
 * OnClick sets the virtual IsToggleOn. It happens again after a skin is applied, so the style
 * matches the current state.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;

namespace DRAREREX.Framework.UI.GraphicControls.Button.ToggleButton
{
    public class SimpleToggleButton : BaseToggleButton, ISimpleToggleButton
    {
        public SimpleToggleButton(IGraphicControlsFactory factory, string skinId, IGraphicControlRenderer renderer) : base(factory, skinId,renderer)
        {
        }

        public ISimpleButtonStyle ToggleOffButtonStyle { get; set; }
        public ISimpleButtonStyle ToggleOnButtonStyle { get; set; }

        public override bool IsToggleOn
        {
            get
            {
                return base.IsToggleOn;
            }
            // The early return skips the style swap when nothing changes; base.IsToggleOn then
            // updates the Checked flag and raises CheckedChanged before the style is swapped.
            set
            {
                if (base.IsToggleOn == value)
                {
                    return;
                }
                base.IsToggleOn = value;

                setToggleState(value);
            }
        }

        /// <summary>
        /// Order matters here. The base sets MinimumSize and applies the skin first, then the
        /// state's style is chosen, and finally Size is forced to the toggle image size.
        /// </summary>
        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            setToggleState(IsToggleOn);
            Size = ToggleImageSize;
        }

        private void setToggleState(bool switchOn)
        {
            // The current style is kept only when both are null. If only one is set, switching to
            // the other state assigns null; for example, a null off style leaves the button with
            // no SimpleButtonStyle when turned off.
            if (ToggleOnButtonStyle == null && ToggleOffButtonStyle == null)
            {
                return;
            }
            SimpleButtonStyle = switchOn ? ToggleOnButtonStyle : ToggleOffButtonStyle;
        }
    }
}
