using System;

namespace DRAREREX.Framework.UI.Contracts
{
    /// <summary>
    /// Disposable timer firing Elapsed every IntervalMilliseconds, with a busy flag and signal
    /// counter.
    /// </summary>
    public interface IFrameTimer : IDisposable
    {
        event EventHandler Elapsed;
        bool IsBusy { get; }
        int IntervalMilliseconds { get; set; }
        int SignalCounter { get; }
    }
}
