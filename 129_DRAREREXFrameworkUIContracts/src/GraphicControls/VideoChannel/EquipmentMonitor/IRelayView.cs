/*
 * Declares a movable relay control that raises a switch-state request and takes its button's
 * toggle state and tooltip.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor
{
    public interface IRelayView : IMovableGraphicControl
    {
        event EventHandler SwitchStateRequested;

        void SetButtonState(bool isToggle);

        void SetButtonTooltip(string title, string text);
    }
}
