/*
 * Decides from global mouse and keyboard events when the video monitor enters and leaves mouse
 * idle mode. A press either leaves idle mode or, where idle mode is possible, marks a request
 * pending; the next release turns that pending request into IsMouseIdle unless a move, wheel or
 * key clears it first. A key press ends idle mode outright, while a wheel or press ends it only
 * where idle mode is no longer possible. Idle mode needs a layout that allows it, no layout
 * editing, every channel monitoring or auto-tracking, the pointer on the monitor view or a channel
 * container, and no BeforeSetIdleMode subscriber trapping the check.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.Keyboard;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.System.Video.Controls.Monitor
{
	public class VideoMonitorIdleController : IVideoMonitorIdleController, IDisposable
	{
		/// <summary>
		/// This is the drift allowed on each axis between press and move. For example, a press at
		/// (100,100) stays pending at (101,101) but is cancelled at (102,100).
		/// </summary>
		private const int ALLOWED_MOUSE_SHIFT_DISTANCE = 1;
		private readonly IVideoMonitorView _videoMonitorView;
		private bool _setIdlePending;
		private GlobalMouseEventArgs _lastGlobalMouseDown;
		private readonly IGlobalEvents _globalEvents;

		public VideoMonitorIdleController(IVideoMonitorView videoMonitorView, IGlobalEvents globalEvents)
		{
			_videoMonitorView = Guard.ArgumentNotNull(videoMonitorView, "videoMonitorView");
			_globalEvents = Guard.ArgumentNotNull(globalEvents, "globalEvents");

			_globalEvents.GlobalMouseDown += globalEvents_GlobalMouseDown;
			_globalEvents.GlobalMouseMove += globalEvents_GlobalMouseMove;
			_globalEvents.GlobalMouseWheel += globalEvents_GlobalMouseWheel;
			_globalEvents.GlobalMouseUp += globalEvents_MouseUp;
			_globalEvents.GlobalKeyDown += globalEvents_GlobalKeyDown;

		}

		public bool IsMouseIdle
		{
			get;
			private set;
		}

		/// <summary>
		/// Raised whenever idle possibility is checked against mouse arguments, including when a
		/// press or wheel decides whether to leave idle mode.
		/// </summary>
		public event EventHandler<ChainedMouseEventArgs> BeforeSetIdleMode;

		public void Dispose()
		{
			_globalEvents.GlobalMouseDown -= globalEvents_GlobalMouseDown;
			_globalEvents.GlobalMouseMove -= globalEvents_GlobalMouseMove;
			_globalEvents.GlobalMouseWheel -= globalEvents_GlobalMouseWheel;
			_globalEvents.GlobalMouseUp -= globalEvents_MouseUp;
			_globalEvents.GlobalKeyDown -= globalEvents_GlobalKeyDown;

		}

        private void globalEvents_GlobalMouseDown(object sender, GlobalMouseEventArgs e)
		{
			_lastGlobalMouseDown = e;
			if(!tryExitFromIdleMode(e))
				trySetIdleMode(e);
		}

		private void globalEvents_GlobalMouseMove(object sender, GlobalMouseEventArgs e)
		{
			if (_setIdlePending && isMouseShiftedFromLastMouseDownLocation(e))
				_setIdlePending = false;
		}

		private void globalEvents_GlobalMouseWheel(object sender, GlobalMouseEventArgs e)
		{
			tryExitFromIdleMode(e);
		}

		private bool isMouseShiftedFromLastMouseDownLocation(GlobalMouseEventArgs e)
		{
			return _lastGlobalMouseDown != null &&
			       (Math.Abs(_lastGlobalMouseDown.X - e.X) > ALLOWED_MOUSE_SHIFT_DISTANCE ||
			        Math.Abs(_lastGlobalMouseDown.Y - e.Y) > ALLOWED_MOUSE_SHIFT_DISTANCE);
		}

		private void globalEvents_GlobalKeyDown(object sender, GlobalKeyEventArgs e)
		{
			tryExitFromIdleMode();
		}
		
		/// <summary>
		/// Releasing the button after a press that has not moved turns a pending request into idle
		/// mode.
		/// </summary>
		private void globalEvents_MouseUp(object sender, GlobalMouseEventArgs e)
		{
			if(_setIdlePending)
			{
				_setIdlePending = false;
				IsMouseIdle = true;
			}
		}

		private void onBeforeSetIdleMode(ChainedMouseEventArgs eventArgs)
		{
			CallHelper.Call(BeforeSetIdleMode, this, eventArgs);
		}

		private bool tryExitFromIdleMode(GlobalMouseEventArgs mouseEventArgs = null)
		{
			_setIdlePending = false;

			// Without mouse arguments (key presses) idle mode always ends. With arguments it ends
			// only where idle mode is no longer possible, and the pending request is dropped
			// either way.
			var exit = IsMouseIdle && (mouseEventArgs == null || !isIdleModePossible(mouseEventArgs));
			if (exit)
				IsMouseIdle = false;
			return exit;
		}

		private void trySetIdleMode(GlobalMouseEventArgs mouseEventArgs = null)
		{
			_setIdlePending = false;

			// When the view is already idle or idle mode is not possible here, nothing becomes
			// pending.
			if (IsMouseIdle || !isIdleModePossible(mouseEventArgs) || mouseEventArgs == null)
				return;

			_setIdlePending = true;
		}

		private bool isIdleModePossible(GlobalMouseEventArgs e)
		{
			var xKratorLayout = _videoMonitorView.XKratorLayout;
		
			// The checks short-circuit in order, so BeforeSetIdleMode is raised only after every
			// earlier condition passes.
			return xKratorLayout != null && 
				xKratorLayout.IsIdleModePossible && 
				_videoMonitorView.MonitoringMode != MonitorViewMode.LayoutEditing &&
				!anyForbiddenIdleModeChannel() &&
				isValidControlWithMouseForSetIdleMode(e) &&
				!anySubscriberPreventMouseIdle(e);
		}

		private bool anyForbiddenIdleModeChannel()
		{
			return _videoMonitorView.ChannelCollection.Channels.Any(ch => !isIdleModePossibleForChannel(ch));
		}

		private bool isIdleModePossibleForChannel(IVideoChannel channel)
		{
			// A single channel that is neither monitoring nor auto-tracking blocks idle mode for
			// the whole monitor.
			return channel.IsMonitoringState() || channel.IsAutoTrackingEnabled;
		}

		private bool isValidControlWithMouseForSetIdleMode(GlobalMouseEventArgs args)
		{
			return args == null ||
				args.ControlWithMouse is IVideoMonitorView ||
				args.ControlWithMouse is IChannelContainer;
		}
		
		private bool anySubscriberPreventMouseIdle(GlobalMouseEventArgs args)
		{
			// Subscribers get coordinates converted from root to monitor-client space. A null
			// argument becomes an empty event with no button at the origin.
			var mouseEventArgs = args == null 
				? new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0)
				: new MouseEventArgs(args.Button, args.Clicks,
					_videoMonitorView.RootPointToClient(args.Location).X,
					_videoMonitorView.RootPointToClient(args.Location).Y,
					args.Delta);

			var eventArgs = new ChainedMouseEventArgs(mouseEventArgs);
			onBeforeSetIdleMode(eventArgs);
			// If a subscriber leaves Trapped true after the handlers run, idle mode is vetoed.
			return eventArgs.Trapped;
		}
	}
}
