/*
 * Publishes global mouse and keyboard events that are not tied to a single control, plus the
 * LogoutOnIdle and LockAppOnIdle events, each with its own reset method. GlobalMouseLeave carries
 * plain EventArgs, while the other mouse events carry GlobalMouseEventArgs.
 */
using System;
using DRAREREX.Framework.UI.Contracts.Keyboard;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
	public interface IGlobalEvents
	{
		event EventHandler<GlobalMouseEventArgs> GlobalMouseMove;

		event EventHandler<GlobalMouseEventArgs> GlobalMouseDown;

		event EventHandler<GlobalMouseEventArgs> GlobalMouseUp;

		event EventHandler<GlobalMouseEventArgs> GlobalMouseWheel;

		event EventHandler GlobalMouseLeave;

		event EventHandler<GlobalKeyPressedEventArgs> GlobalKeyPressed;

		event EventHandler<GlobalKeyEventArgs> GlobalKeyDown;

		event EventHandler<GlobalKeyEventArgs> GlobalKeyUp;

		void ResetIdleTracking();

		void ResetLockAppIdleTracking();

		event EventHandler LogoutOnIdle;

		event EventHandler LockAppOnIdle;
	}
}
