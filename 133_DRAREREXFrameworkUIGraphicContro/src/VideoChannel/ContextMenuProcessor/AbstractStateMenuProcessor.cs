/*
 * Drives a video channel's right-click menu for the states that show a channel: it wires menu item
 * keys to click handlers that toggle or set channel properties, and rebuilds the open menu
 * whenever microphones, selection, video source or connection state change. The constructor
 * subscribes to channel, sound controller, view and hot key events, and Dispose removes the same
 * handlers before calling the base, so each processor must be disposed to detach from the channel.
 * Derived processors supply the item list and extend the key-to-handler wiring by calling the base
 * methods first. The menu opens from the state button, or from the OpenCamMenu hot key when this
 * channel is selected on the active form.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Camera;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.ContextMenuProcessor.Menu;
using DRAREREX.Framework.Utility;
using LocalStrRes = DRAREREX.Framework.UI.LocalizableResources.StringResources;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.ContextMenuProcessor
{
    public abstract class AbstractStateMenuProcessor : AbstractContextMenuProcessor
    {
        /// <summary>
        /// Raised when the digital zoom item is clicked; this class only signals the request and
        /// leaves showing or hiding the zoom to its subscribers.
        /// </summary>
        public event EventHandler ChangeDigitalZoomVisibilityRequested;

        protected AbstractStateMenuProcessor(VideoChannel channel, IContextMenu menu)
            : base(channel, menu)
        {
            Channel.SoundController.MicrophoneChanged += channel_MicrophoneChanged;
            Channel.SoundController.AvailableMicrophoneListChanged += channel_AvailableMicrophoneListChanged;
            Channel.VideoSourceChanged += channel_VideoSourceChanged;
            Channel.ConnectionBrokenChanged += channel_ConnectionBrokenChanged;
	        // Clicking the state box opens the same context menu that the hot key opens.
	        View.Elements.StateButtonClick += videoChannelStateBox_Click;
            View.SelectedChanged += channel_SelectedChanged;
            // Hot keys come from a service located at construction time, not from the channel, so
            // they are attached separately and detached first in Dispose.
            subscribeToGlobalEvents();
        }

        public override void Dispose()
        {
            unsubscribeFromGlobalEvents();
            Channel.SoundController.MicrophoneChanged -= channel_MicrophoneChanged;
            Channel.SoundController.AvailableMicrophoneListChanged -= channel_AvailableMicrophoneListChanged;
            Channel.VideoSourceChanged -= channel_VideoSourceChanged;
            Channel.ConnectionBrokenChanged -= channel_ConnectionBrokenChanged;
			View.Elements.StateButtonClick -= videoChannelStateBox_Click;
            View.SelectedChanged -= channel_SelectedChanged;
            base.Dispose();
        }

        /// <summary>
        /// Public so the filter can be cleared from outside the menu; a null channel makes it a
        /// no-op.
        /// </summary>
        public void DeactivateFilter()
        {
            if (Channel == null)
            {
                return;
            }

            Channel.VisualizationFilter = null;
        }

        /// <summary>
        /// Binds handlers by the string keys the item builders give their items; a key that no
        /// built item carries simply gets no handler. Derived processors call this first and then
        /// add their own keys.
        /// </summary>
        protected override void SubscribeMenuItemEvent()
        {
            SubscribeClickMenuItemEvent("SubVisualizationMenuItem", filterMenuItem_Click);
            SubscribeClickMenuItemEvent("SubAspectRatioMenuItem", aspectRatioMenuItem_Click);
            SubscribeClickMenuItemEvent("RotateMenuItem", rotateMenuItem_Click);
            SubscribeClickMenuItemEvent("SubMicrophoneSelectionMenuItem", microphoneMenuItem_Click);
            SubscribeClickMenuItemEvent("detectorTrackingItem", detectorTrackingMenuItem_Click);
            SubscribeClickMenuItemEvent("searchPatternItem", searchPatternMenuItem_Click);
            SubscribeClickMenuItemEvent("detectorMaskingItem", detectorMaskingMenuItem_Click);
            SubscribeClickMenuItemEvent("autoTrackingItem", autoTrackingMenuItem_Click);
            SubscribeClickMenuItemEvent("DigitalZoomMenuItem", digitalZoomMenuItem_Click);
            
            SubscribeClickMenuItemEvent("FreezeMenuItem", freezeMenuItem_Click);
            SubscribeClickMenuItemEvent("SubTextSourceMenuItem", textSourceMenuItem_Click);
            SubscribeClickMenuItemEvent("PanomorphViewTypeItem", panomorphViewTypeMenuItem_Click);
            SubscribeClickMenuItemEvent("FreeCellMenuItem", freeCellMenuItem_Click);
            SubscribeClickMenuItemEvent("OverlayTextMenuItem", overlayTextMenuItem_Click);
        }

        protected override void UnsubscribeMenuItemEvent()
        {
            UnsubscribeClickMenuItemEvent("SubVisualizationMenuItem", filterMenuItem_Click);
            UnsubscribeClickMenuItemEvent("SubAspectRatioMenuItem", aspectRatioMenuItem_Click);
            UnsubscribeClickMenuItemEvent("RotateMenuItem", rotateMenuItem_Click);
            UnsubscribeClickMenuItemEvent("SubMicrophoneSelectionMenuItem", microphoneMenuItem_Click);
            UnsubscribeClickMenuItemEvent("detectorTrackingItem", detectorTrackingMenuItem_Click);
            UnsubscribeClickMenuItemEvent("detectorMaskingItem", detectorMaskingMenuItem_Click);
            UnsubscribeClickMenuItemEvent("autoTrackingItem", autoTrackingMenuItem_Click);
            UnsubscribeClickMenuItemEvent("DigitalZoomMenuItem", digitalZoomMenuItem_Click);
            UnsubscribeClickMenuItemEvent("FreezeMenuItem", freezeMenuItem_Click);
            UnsubscribeClickMenuItemEvent("SubTextSourceMenuItem", textSourceMenuItem_Click);
            UnsubscribeClickMenuItemEvent("PanomorphViewTypeItem", panomorphViewTypeMenuItem_Click);
            UnsubscribeClickMenuItemEvent("FreeCellMenuItem", freeCellMenuItem_Click);
            UnsubscribeClickMenuItemEvent("OverlayTextMenuItem", overlayTextMenuItem_Click);
        }

        /// <summary>
        /// This handler and the other change handlers below only refill the menu when it is
        /// showing, so a closed menu is rebuilt the next time it opens.
        /// </summary>
        private void channel_MicrophoneChanged(object sender, DataEventArgs<IMicrophone> e)
        {
            RefillContextMenuIfVisible();
        }

        private void digitalZoomMenuItem_Click(object sender, EventArgs e)
        {
            onChangeDigitalZoomVisibilityRequested();
        }

		private void videoChannelStateBox_Click(object sender, EventArgs e)
		{
			ShowContextMenu();
		}

        private void channel_SelectedChanged(object sender, EventArgs e)
        {
            RefillContextMenuIfVisible();
        }

        /// <summary>
        /// Each click flips the frozen state, so the same item both freezes and resumes.
        /// </summary>
        private void freezeMenuItem_Click(object sender, EventArgs e)
        {
            Channel.IsVideoFrozen = !Channel.IsVideoFrozen;
        }

        private void channel_AvailableMicrophoneListChanged(object sender, EventArgs e)
        {
            RefillContextMenuIfVisible();
        }

        private void rotateMenuItem_Click(object sender, EventArgs e)
        {
            // The item's Tag carries the angle to apply as an int.
            int newValue = (int)(sender as IMenuItem).Tag;
            Channel.RotationAngle = newValue;
            // A missing panomorph configuration counts as off; when panomorph is on, its settings
            // are refreshed so the view follows the new angle.
            if (Channel.Camera.PanomorphSettings?.IsPanomorphOn ?? false)
            {
                Channel.View.VideoFrame.Panomorph.UpdatePanomorphSettings();
            }
        }

        private void textSourceMenuItem_Click(object sender, EventArgs e)
        {
            // The Tag names the text source, and the click flips that source's current visibility.
            var textSource = (ITextSource)(sender as IMenuItem).Tag;
            var isVisible = Channel.IsTextSourceVisible(textSource);
            Channel.SetTextSourceVisibility(textSource, !isVisible);
        }

        private void aspectRatioMenuItem_Click(object sender, EventArgs e)
        {
            // Ignores clicks when there is no channel or the sender is not a menu item; otherwise
            // the Tag is taken as the aspect ratio to apply to the drawing area.
            if (Channel == null || !(sender is IMenuItem selectedItem))
            {
                return;
            }
            Channel.View.VideoFrame.DrawingArea.AspectRatioType = (Norvivio.Bl.Layout.VideoParameters.Types.EAspectRatioType)selectedItem.Tag;
        }

        private void filterMenuItem_Click(object sender, EventArgs e)
        {
            // Clicks whose Tag is not a filter are dropped without a message.
            if (Channel == null || !(sender is IMenuItem selectedItem) || !(selectedItem.Tag is IVideoFilter selectedFilter))
            {
                return;
            }
            changeSelectionVideoFilter(selectedFilter);
        }

        /// <summary>
        /// Choosing the filter that is already active switches filtering off; any other filter
        /// replaces it. Example: with filter A active, clicking A sets the filter to null, and
        /// clicking B sets it to B.
        /// </summary>
        private void changeSelectionVideoFilter(IVideoFilter selectedfilter)
        {
            // Compares by reference, so a different filter object that is equal by value still
            // counts as a new selection.
            if (!ReferenceEquals(Channel.VisualizationFilter, selectedfilter))
            {
                Channel.VisualizationFilter = selectedfilter;
            }
            else
            {
                DeactivateFilter();   
            }
        }

	    private void detectorTrackingMenuItem_Click(object sender, EventArgs e)
        {
	        Channel.IsShowTrackingEnabled = !Channel.IsShowTrackingEnabled;
        }

        private void searchPatternMenuItem_Click(object sender, EventArgs e)
        {
			// The flag is true while any pattern is not yet enabled and false once all are.
			// Example: 5 patterns with 3 enabled gives 5 != 3, true; 5 with 5 enabled gives false.
			Channel.SetSearchPatternsEnabled(new string[]{"ALL[F961063C-F12D-4637-95AF-DE2DD60994C9]"}, 
			    Channel.GetSearchPatterns().Count() != Channel.GetSearchPatternsEnabled().Count());
        }

        private void detectorMaskingMenuItem_Click(object sender, EventArgs e)
        {
            Channel.IsShowMaskingEnabled = !Channel.IsShowMaskingEnabled;
        }

        private void autoTrackingMenuItem_Click(object sender, EventArgs e)
        {
            // Unlike the other toggles this one goes through CallHelper.AsyncInvoke; the read and
            // the write both sit inside the lambda, so the value flipped is the one current when
            // it runs.
            CallHelper.AsyncInvoke(() => Channel.IsAutoTrackingEnabled = !Channel.IsAutoTrackingEnabled);
        }

        private void microphoneMenuItem_Click(object sender, EventArgs e)
        {
            if (!(sender is IMenuItem selectedItem))
            {
                return;
            }

            // A menu item without a microphone in its Tag is logged as an error and changes
            // nothing.
            if (!(selectedItem.Tag is IMicrophone selectedMicrophone))
            {
                Log.Error("MenuItem microphone without business object microphone.");
                return;
            }

            // Selecting the microphone already in use deselects it by setting null; any other
            // choice becomes the current microphone.
            Channel.SoundController.CurrentMicrophone = selectedMicrophone == Channel.SoundController.CurrentMicrophone ? null : selectedMicrophone;
        }

        private void channel_ConnectionBrokenChanged(object sender, EventArgs e)
        {
            RefillContextMenuIfVisible();
        }

        private void channel_VideoSourceChanged(object sender, EventArgs e)
        {
            RefillContextMenuIfVisible();
        }

        private void onChangeDigitalZoomVisibilityRequested()
        {
            CallHelper.Call(ChangeDigitalZoomVisibilityRequested, this);
        }

        private void panomorphViewTypeMenuItem_Click(object sender, EventArgs e)
        {
            // Multiview switches to Panorama and any other view type switches to Multiview; the
            // update call afterwards applies the change to the frame.
            Channel.View.VideoFrame.Panomorph.PanomorphSettings.ViewType = Channel.View.VideoFrame.Panomorph.PanomorphSettings.ViewType == PanomorphViewType.Multiview ? PanomorphViewType.Panorama : PanomorphViewType.Multiview;
            Channel.View.VideoFrame.Panomorph.UpdatePanomorphSettings();
        }

        private void overlayTextMenuItem_Click(object sender, EventArgs e)
        {
            Channel.IsOverlayTextEnabled = !Channel.IsOverlayTextEnabled;
        }

        private void freeCellMenuItem_Click(object sender, EventArgs e)
        {
            // A channel holding the null camera adapter has nothing to free, so the click is
            // ignored.
            if (Channel.Camera is BusinessLayer.LogicalObjects.NullCameraAdapter)
            {
                return;
            }
            
            // If the parent does not implement IChannelContainer the cast gives null and the click
            // has no effect.
            var channelContainer = Channel.View.Parent as System.Video.Contracts.Controls.Monitor.IChannelContainer;
            channelContainer?.FreeControlPlace(Channel.View);
        }

        private void subscribeToGlobalEvents()
        {
            var hotKeys = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IHotKeysInputManager>();
            hotKeys.CommandExecuteRequest += hotKeys_CommandExecuteRequest;
        }

        private void unsubscribeFromGlobalEvents()
        {
            var hotKeys = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IHotKeysInputManager>();
            // Tolerates the locator returning null during teardown, in which case there is nothing
            // to detach.
            if (hotKeys != null)
            {
                hotKeys.CommandExecuteRequest -= hotKeys_CommandExecuteRequest;
            }
        }

        /// <summary>
        /// Every processor gets every hot key command, so it acts only when its own form is the
        /// active one and its view is selected.
        /// </summary>
        private void hotKeys_CommandExecuteRequest(object sender, HotKeyCommandEventArgs dataEventArgs)
        {
            //Ignore hot key for inactive forms
            if (View.GetRootPane() == null ||
                View.GetRootPane().PeerContainer.FindForm() != global::System.Windows.Forms.Form.ActiveForm) 
            {
                return;    
            }

            if (dataEventArgs.Command is OpenCamMenu && View.IsSelected)
            {
                ShowContextMenu();
            }
        }
    }
}
