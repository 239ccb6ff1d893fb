/*
 * Runs the context menu of a channel showing live video, extending MonitoringStateMenuProcessor
 * with arming commands. It rebuilds the open menu when the channel's armed state changes, and
 * wires arm, timed disarm and private items to calls of Channel.SwitchArmedState. The timed disarm
 * either uses the minutes carried by the clicked item or asks for them in a dialog.
 */
using System;
using System.Collections.Generic;
using Norvivio.Bl.Events;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.ContextMenuProcessor.Menu;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.ContextMenuProcessor
{
    public class LiveStateMenuProcessor : MonitoringStateMenuProcessor
    {
        public LiveStateMenuProcessor(VideoChannel channel, IContextMenu menu) : base(channel, menu)
        {
            // Armed state changes alter the arm items, so the menu is refilled when it is showing;
            // Dispose detaches this before the base disposes.
            Channel.ArmedChanged += channel_ArmedChanged;
        }        

        public override void Dispose()
        {
            Channel.ArmedChanged -= channel_ArmedChanged;
            base.Dispose();
        }

        protected override void UnsubscribeMenuItemEvent()
        {
            base.UnsubscribeMenuItemEvent();
            UnsubscribeClickMenuItemEvent("ArmMenuItem", armMenuItem_Click);
            UnsubscribeClickMenuItemEvent("SubArmForTimeMenuItem", armForTimeSubMenuItem_Click);
            UnsubscribeClickMenuItemEvent("ArmPrivateMenuItem", armPrivateMenuItem_Click);
        }

        protected override void SubscribeMenuItemEvent()
        {
            base.SubscribeMenuItemEvent();
            SubscribeClickMenuItemEvent("ArmMenuItem", armMenuItem_Click);
            SubscribeClickMenuItemEvent("SubArmForTimeMenuItem", armForTimeSubMenuItem_Click);
            SubscribeClickMenuItemEvent("ArmPrivateMenuItem", armPrivateMenuItem_Click);
        }

        protected override IEnumerable<IMenuItem> BuildMenuItems()
        {
            return new LiveStateMenuItemsBuilder(Channel).Build();
        }

        private void channel_ArmedChanged(object sender, EventArgs e)
        {
            RefillContextMenuIfVisible();
        }

        private void armMenuItem_Click(object sender, EventArgs e)
        {
            // Toggles from the camera's current flag: an armed camera is disarmed, anything else
            // is armed.
            Channel.SwitchArmedState(Channel.Camera.IsArmed ? CameraArmStateEvent.Types.ECameraArmState.Disarmed : CameraArmStateEvent.Types.ECameraArmState.Armed);
        }

        private void armForTimeSubMenuItem_Click(object sender, EventArgs e)
        {
            int selectedMinutes;

            // Only menu items whose Tag is a boxed int are handled; any other click is ignored.
            if (!(sender is IMenuItem {Tag: int minutes}))
                return;

            selectedMinutes = minutes;

            // -1 marks the item that asks for a custom duration; any other value disarms at once
            // for that many minutes. Example: Tag 30 calls disarmForTime(30).
            if (selectedMinutes == -1)
            {
                showDisarmForTimeDialog();
                return;
            }

            disarmForTime(selectedMinutes);
        }

        private void showDisarmForTimeDialog()
        {
            // The camera name shown in the dialog falls back to an empty string when the camera or
            // its description is missing.
            var cameraModel = Channel.Camera?.Camera?.DisplayIdWithName ?? string.Empty;
            var rootPane = Channel.View.GetRootPane();

            // Without a root pane there is nowhere to centre the dialog, so nothing is shown and
            // the camera stays as it is.
            if (rootPane == null)
            {
                return;
            }

            var dialog = Channel.ControlsFactory.CreateDisarmForTimeDialog(cameraModel);

            // The handler is declared as null first so the lambda can refer to itself and remove
            // itself from Closed.
            EventHandler closedHandler = null;
            closedHandler = (sender, args) =>
            {
                try
                {
                    if (dialog.DialogResult == global::System.Windows.Forms.DialogResult.OK)
                    {
                        int minutes = dialog.Minutes;
                        // Only an OK result with a positive duration disarms; cancelling or
                        // entering 0 leaves the arm state unchanged.
                        if (minutes > 0)
                        {
                            disarmForTime(minutes);
                        }
                    }
                }
                finally
                {
                    // Removing the handler in finally makes it run at most once per dialog, even
                    // when disarming throws.
                    dialog.Closed -= closedHandler;
                }
            };

            dialog.Closed += closedHandler;
            dialog.ShowMiddleCenter(rootPane);
        }

        private void disarmForTime(int minutes)
        {
            Channel.SwitchArmedState(CameraArmStateEvent.Types.ECameraArmState.Disarmed, minutes);
        }

        private void armPrivateMenuItem_Click(object sender, EventArgs e)
        {
            Channel.SwitchArmedState(CameraArmStateEvent.Types.ECameraArmState.Private);
        }
    }
}
