/*
 * Runs a callback on each tick of a frame timer taken from the service locator, and is running
 * only while a timer instance is held. SetTimer subscribes the callback to the timer's Elapsed
 * event, and Stop unsubscribes it and drops both the timer and the callback. SetSignalCounter and
 * SetTimerMs wrap the caller's callback so that each tick also passes the timer's signal counter
 * or the time since start.
 */
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Diagnostics;

namespace DRAREREX.Framework.UI.GraphicControls
{
    public class AnimationTimer : IDisposable
    {
        DRAREREX.Framework.UI.Contracts.IFrameTimer _animationTimer;
        Action _action;

        public bool IsRunning => _animationTimer != null;
        /// <summary>
        /// This is only valid while running, because the timer field is null after Stop.
        /// </summary>
        public int IntervalMilliseconds => _animationTimer.IntervalMilliseconds;

        public void SetSignalCounter(bool set, Action<int> action)
        {
            // The counter is read at each tick, not when the timer is set.
            SetTimer(set, () => action(_animationTimer.SignalCounter));
        }

        public void SetTimer(bool set, Action action)
        {
            // Asking for the current state again does nothing, so a second start keeps the first
            // timer and callback.
            if (set == IsRunning)
                return;

            if (IsRunning)
                Stop();
            else if ((_animationTimer = ServiceLocator.GetInstance<Contracts.IFrameTimer>()) != null)
            {
                _action = action;
                _animationTimer.Elapsed += onFrameTimer;
            }
        }

        public void SetTimerMs(bool set, Action<TimeSpan> action)
        {
            if (set)
            {
                // The stopwatch starts before SetTimer is called. If the timer is already running,
                // SetTimer returns early and this stopwatch and callback are discarded.
                var timer = Stopwatch.StartNew();
                SetTimer(set, () => action(timer.Elapsed));
            }
            else
                Stop();
        }

        public void Stop()
        {
            if (_animationTimer != null)
            {
                _animationTimer.Elapsed -= onFrameTimer;
                _animationTimer = null;
            }

            _action = null;
        }

        void onFrameTimer(object sender, EventArgs e)
        {
            _action?.Invoke();
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
