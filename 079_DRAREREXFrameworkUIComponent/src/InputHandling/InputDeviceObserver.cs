using System;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Keyboard;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.Component.InputHandling
{
    /// <summary>
    /// The one stream of input events the dispatchers report into, raised again as the global events, and the idle
    /// tracking behind LogoutOnIdle and LockAppOnIdle: each fires once the user has been idle for the logout or
    /// lock time of the client's UI options (a zero or negative time never fires).
    /// </summary>
    internal class InputDeviceObserver : IInputDeviceObserver, IDisposable
    {
        private readonly Timer _idleTimer = new Timer { Interval = 1000 };
        private DateTime _lastLogoutActivity = DateTime.UtcNow;
        private DateTime _lastLockAppActivity = DateTime.UtcNow;

        public InputDeviceObserver()
        {
            _idleTimer.Tick += idleTimer_Tick;
            _idleTimer.Start();
        }

        public event EventHandler<GlobalMouseEventArgs> GlobalMouseMove;
        public event EventHandler<GlobalMouseEventArgs> GlobalMouseDown;
        public event EventHandler<GlobalMouseEventArgs> GlobalMouseUp;
        public event EventHandler<GlobalMouseEventArgs> GlobalMouseWheel;
        public event EventHandler GlobalMouseLeave;
        public event EventHandler<GlobalKeyPressedEventArgs> GlobalKeyPressed;
        public event EventHandler<GlobalKeyEventArgs> GlobalKeyDown;
        public event EventHandler<GlobalKeyEventArgs> GlobalKeyUp;
        public event EventHandler LogoutOnIdle;
        public event EventHandler LockAppOnIdle;

        public void ResetIdleTracking()
        {
            _lastLogoutActivity = DateTime.UtcNow;
            _lastLockAppActivity = DateTime.UtcNow;
        }

        public void ResetLockAppIdleTracking()
        {
            _lastLockAppActivity = DateTime.UtcNow;
        }

        public void NotifyMouseMove(GlobalMouseEventArgs e) => GlobalMouseMove?.Invoke(this, e);
        public void NotifyMouseDown(GlobalMouseEventArgs e) => GlobalMouseDown?.Invoke(this, e);
        public void NotifyMouseUp(GlobalMouseEventArgs e) => GlobalMouseUp?.Invoke(this, e);
        public void NotifyMouseWheel(GlobalMouseEventArgs e) => GlobalMouseWheel?.Invoke(this, e);
        public void NotifyMouseLeave() => CallHelper.Call(GlobalMouseLeave, this);
        public void NotifyKeyPressed(GlobalKeyPressedEventArgs e) => GlobalKeyPressed?.Invoke(this, e);
        public void NotifyKeyDown(GlobalKeyEventArgs e) => GlobalKeyDown?.Invoke(this, e);
        public void NotifyKeyUp(GlobalKeyEventArgs e) => GlobalKeyUp?.Invoke(this, e);

        private void idleTimer_Tick(object sender, EventArgs e)
        {
            var uiOptions = ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>()?.MainConfigurationManager?.UIOptions;
            if (uiOptions == null)
                return;

            var now = DateTime.UtcNow;
            if (uiOptions.LogoutTime > TimeSpan.Zero && now - _lastLogoutActivity >= uiOptions.LogoutTime)
            {
                _lastLogoutActivity = now;
                CallHelper.Call(LogoutOnIdle, this);
            }
            if (uiOptions.LockAppTime > TimeSpan.Zero && now - _lastLockAppActivity >= uiOptions.LockAppTime)
            {
                _lastLockAppActivity = now;
                CallHelper.Call(LockAppOnIdle, this);
            }
        }

        public void Dispose()
        {
            _idleTimer.Stop();
            _idleTimer.Tick -= idleTimer_Tick;
            _idleTimer.Dispose();
        }
    }
}
