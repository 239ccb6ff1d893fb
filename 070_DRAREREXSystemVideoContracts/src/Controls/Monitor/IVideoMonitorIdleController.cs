/*
 * Declares a disposable controller that reports whether the mouse is idle and raises an event with
 * ChainedMouseEventArgs before idle mode is set.
 */
using DRAREREX.Framework.Utility;

using System;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor {
    public interface IVideoMonitorIdleController : IDisposable {
        bool IsMouseIdle { get; }

        event EventHandler<ChainedMouseEventArgs> BeforeSetIdleMode;
    }
}
