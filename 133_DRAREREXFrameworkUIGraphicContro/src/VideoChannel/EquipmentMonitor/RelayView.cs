/*
 * Widget holding a single toggle button that shows a relay's switch state. The widget resizes to
 * the button's toggle image size whenever the button's skin is applied. It forwards clicks as
 * SwitchStateRequested with itself as sender and leaves the actual switching to whoever handles
 * the event.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.EquipmentMonitor
{
    public class RelayView : Widget.Widget, IRelayView
    {
        private readonly Contracts.GraphicControls.Button.ToggleButton.IToggleButton _button;
        public PointF RelativeLocation { get; set; }

        public RelayView(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory) : base(renderer, factory.LayerFactory)
        {
            _button = factory.CreateSimpleToggleButton(skinId);
            _button.SkinApplied += button_SkinApplied;
            _button.Click += button_Click;
            Controls.Add(_button);
        }

        public event EventHandler SwitchStateRequested;

        private void button_SkinApplied(object sender, EventArgs e)
        {
            // The size comes from the skin, so until the first SkinApplied the widget keeps
            // whatever size it had before.
            Size = _button.ToggleImageSize;
        }

        public void SetButtonState(bool isToggle)
        {
            _button.IsToggleOn = isToggle;
        }

        public void SetButtonTooltip(string title, string text)
        {
            _button.ToolTipInfo.Title = title;
            _button.ToolTipInfo.Text = text;
        }

        private void button_Click(object sender, EventArgs e)
        {
            onSwitchStateRequested();
        }

        private void onSwitchStateRequested()
        {
            // Raised through CallHelper.Call rather than invoked directly, with this widget passed
            // as the sender.
            CallHelper.Call(SwitchStateRequested, this);
        }
    }
}
