/*
 * Base for two-state buttons, keeping the on/off state as the Checked flag inside the button's
 * State bit set. Clicking flips that flag before the base click runs, and CheckedChanged is raised
 * only on a real change. Subclasses override IsToggleOn to react to the flip; because OnClick goes
 * through the virtual property, clicks reach those overrides too.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.Button;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;


namespace DRAREREX.Framework.UI.GraphicControls.Button.ToggleButton
{
    public abstract class BaseToggleButton : SimpleButton, IToggleButton
    {
        /// <summary>
        /// Passes an empty text skin id, so toggle buttons are built without a separate text skin.
        /// </summary>
        protected BaseToggleButton(IGraphicControlsFactory factory, string skinId, IGraphicControlRenderer renderer) : base(skinId, factory,renderer, "")
        {
        }

        public event EventHandler CheckedChanged;

        public virtual bool IsToggleOn
        {
            get
            {
                return IsChecked;
            }
            // Only the Checked bit is touched; other flags such as Pressed or Hovered stay as they
            // are. Setting the same value again raises no event.
            set
            {
                if (IsChecked != value)
                {
                    if (value)
                    {
                        State = State | ButtonState.Checked;
                    }
                    else
                    {
                        State = State & ~ButtonState.Checked;
                    }
                    OnButtonCheckedChanged();
                }
            }
        }

        public Size ToggleImageSize { get; set; }
        public ContentAlignment ToggleImageAlign { get; set; }
        public Size ToggleImageIndent { get; set; }

        /// <summary>
        /// The toggle comes before base.OnClick, so click handlers already see the new state.
        /// </summary>
        protected override void OnClick()
        {
            IsToggleOn = !IsToggleOn;
            base.OnClick();
        }

        protected void OnButtonCheckedChanged()
        {
            CallHelper.Call(CheckedChanged, this);
        }

        /// <summary>
        /// MinimumSize is set before the base applies the skin, so the toggle image size acts as a
        /// floor for later sizing.
        /// </summary>
        protected override void OnSkinApplied()
        {
            MinimumSize = ToggleImageSize;
            base.OnSkinApplied();
        }

        public override HelpText HelpText
        {
            get
            {
                HelpText helpText = base.HelpText;
                helpText.AddValue("IsToggleOn", IsToggleOn);
                helpText.AddValue("ToggleImageSize", ToggleImageSize);
                helpText.AddValue("ToggleImageAlign", ToggleImageAlign);
                helpText.AddValue("ToggleImageIndent", ToggleImageIndent);
                return helpText;
            }
        }
    }
}
