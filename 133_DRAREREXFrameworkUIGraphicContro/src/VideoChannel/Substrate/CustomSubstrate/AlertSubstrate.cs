/*
 * Shows a video-channel overlay for archive playback with a bottom toolbar that holds a play
 * control and alert text. Activate attaches to one channel at a time, pushes its zone appearance
 * and play speed into the toolbar, and resubscribes when the channel changes. Speed picked on the
 * toolbar goes back to the channel and is raised again as PlaySpeedChanged. The alert text joins
 * the initiator text set from outside with the resolving message read from the channel zone.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Resources;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate.CustomSubstrate
{
	public partial class AlertSubstrate : BaseSubstrateWithBottomToolbar, IAlertSubstrate
	{
		#region Fields
		public const string ROLLBACK_BOTTOM_TOLLBAR_SKIN_ID = @"{34A1A733-5A9D-4C4B-8F3A-9D51BA6336D1}";
		public const string ALERT_SUBSTRATE_SKIN_ID = @"{E4157D10-9206-4D27-ADC9-18329CA6E85B}"; 
		#endregion

		private string _alertInitiator;
		private string _resolvingMessage;

		private IVideoChannel _channel;

		public event DataEventHandler<PlaySpeed> PlaySpeedChanged;

		public AlertSubstrate(string skinId, ICustomSubstrateRenderer renderer, IGraphicControlsFactory factory) : base(skinId, renderer, factory)
		{
			createRollbackBottomToolbar();
		}

		public ISubstrateBottomToolbar RollbackBottomToolbar
		{
			// Backed by the base BottomToolbar through an as cast, so it is null when that toolbar
			// is of another type.
			get { return this.BottomToolbar as ISubstrateBottomToolbar; }
			private set { this.BottomToolbar = value; }
		}

		public override bool ProcessKeyPressed(global::System.Windows.Forms.KeyPressEventArgs e)
		{
			bool res = base.ProcessKeyPressed(e);
			if (IsVisible)
			{
				// The play control is asked even when the base has handled the key, since the
				// compound OR always evaluates its right side.
				res |= this.RollbackBottomToolbar.PlayControl.ProcessKeyPressed(e);
			}

			return res;
		}

		public override global::System.Windows.Forms.Padding GetControlPadding()
		{
			int bottomToolbarOffset = 0;
			if (IsBottomToolbarVisible())
			{
				// Reserves the toolbar height at the bottom only while it is shown, on top of a
				// fixed 24-pixel margin at each side.
				bottomToolbarOffset = 43;
			}
			return this.DefaultPadding + new global::System.Windows.Forms.Padding(24, 0, 24, bottomToolbarOffset);
		}

		public void SetAlertInitiatorInfo(string text)
		{
			_alertInitiator = text;
			updateAlertInfoText();
		}

		public override bool IsModeSupported(MonitorViewMode mode, IVideoChannel channel)
		{
			if (mode.IsNormal || mode.IsImmersionNormal)
			{
				// Only an archive channel in a normal or immersion-normal mode can use this
				// overlay.
				return ((channel != null) && ((channel.State == VideoChannelStateType.Archive)));
			}
			return false;
		}

		public override void Activate(ISelectableControl control, IVideoChannel channel)
		{
			base.Activate(control, channel);
			// The base always runs, but rebinding happens only on a new channel, so activating the
			// same channel twice does not subscribe twice.
			if (_channel == channel)
			{
				return;
			}

			if (_channel != null)
			{
				// Unsubscribing from the old channel keeps its events from updating a toolbar that
				// now shows another channel.
				_channel.ZoneStatusAppearanceChanged -= currentChannel_ZoneStatusAppearanceChanged;
				_channel.CurrentPlaySpeedChanged -= currentChannel_CurrentPlaySpeedChanged;
				_channel = null;
			}

			if (channel != null)
			{
				_channel = channel;
				_channel.ZoneStatusAppearanceChanged += currentChannel_ZoneStatusAppearanceChanged;
				_channel.CurrentPlaySpeedChanged += currentChannel_CurrentPlaySpeedChanged;
				// The new channel may already have a zone appearance and speed, so both are synced
				// at once and not left until its next event.
				updateAppearanceForCurrentChannelZoneStatus();
				updateRollbackPlayControlState();
			}
		}

		protected override void OnSkinApplied()
		{
			((ILayoutableControl) this.RollbackBottomToolbar).Size = new Size(0,46);
			setConstraints();
			base.OnSkinApplied();
		}

		void currentChannel_ZoneStatusAppearanceChanged(object sender, EventArgs e)
		{
			updateAppearanceForCurrentChannelZoneStatus();
		}

		void currentChannel_CurrentPlaySpeedChanged(object sender, EventArgs e)
		{
			updateRollbackPlayControlState();
		}

		private void updateRollbackPlayControlState()
		{
			if (_channel != null && _channel.State == VideoChannelStateType.Archive)
			{
				this.RollbackBottomToolbar.PlayControl.PlaySpeed = _channel.CurrentPlaySpeed;
			}
		}

		private void updateAppearanceForCurrentChannelZoneStatus()
		{
			// A channel whose camera has no zone has no appearance or resolving message to show.
			if (_channel == null || _channel.Camera.Zone == null)
				return;

			this.RollbackBottomToolbar.UpdateBottomToolbarCollection();
			_resolvingMessage = _channel.ZoneStatusAppearance.ResolvingMessage;
			updateAlertInfoText();
		}

		private void updateAlertInfoText()
		{
			// A null initiator gives an empty builder, so the resolving message then stands alone;
			// with both set they are joined by a line break.
			var alertText = new global::System.Text.StringBuilder(_alertInitiator);
			if (!string.IsNullOrEmpty(_resolvingMessage))
			{
				if (alertText.Length > 0)
					alertText.AppendLine();
				alertText.Append(_resolvingMessage);
			}

			this.RollbackBottomToolbar.SetAlertInfoText(alertText.ToString());
		}

		private void setConstraints()
		{
			// Old constraints are removed first, since this runs on each skin application.
			SpringLayout.RemoveLayoutControl(RollbackBottomToolbar);

			SpringLayout.SetConstraint(
				Edge.Left, RollbackBottomToolbar,
				GetControlPadding().Left - 1, Edge.Left, this);

			SpringLayout.SetConstraint(
				Edge.Right, RollbackBottomToolbar,
				-GetControlPadding().Right + 2, Edge.Right, this);
			
			SpringLayout.SetConstraint(
				Edge.Bottom, RollbackBottomToolbar,
				-2, Edge.Bottom, this);
		}

		private void createRollbackBottomToolbar()
		{
			// The toolbar is skinned with the alert overlay skin id and named with the rollback
			// toolbar id.
			RollbackBottomToolbar = ControlsFactory.CreateVideoChannelSubstrateBottomToolbar(ALERT_SUBSTRATE_SKIN_ID);
			((ILayoutableControl)RollbackBottomToolbar).Name = ROLLBACK_BOTTOM_TOLLBAR_SKIN_ID;
			RollbackBottomToolbar.ApplySkin();
			RollbackBottomToolbar.IsVisible = true;
			// Placed on the top layer so it draws over the video.
			RollbackBottomToolbar.Layer = ControlsFactory.LayerFactory.GetTopLayer();
			RollbackBottomToolbar.PlaySpeedChanged += rollbackBottomToolbar_PlaySpeedChanged;
			this.Controls.Add(RollbackBottomToolbar);
		}

		void rollbackBottomToolbar_PlaySpeedChanged(object sender, DataEventArgs<PlaySpeed> e)
		{
			if (_channel != null)
			{
				// The speed is still raised to listeners when no channel is attached.
				_channel.CurrentPlaySpeed = e.Data;
			}
			onPlaySpeedChanged(e.Data);
		}

		private void onPlaySpeedChanged(PlaySpeed playSpeed)
		{
			// Copying the handler first means an unsubscribe between the check and the call cannot
			// leave a null delegate.
			var eventHandler = PlaySpeedChanged;
			if (eventHandler != null)
			{
				eventHandler(this, new DataEventArgs<PlaySpeed>(playSpeed));
			}
		}
	}
}
