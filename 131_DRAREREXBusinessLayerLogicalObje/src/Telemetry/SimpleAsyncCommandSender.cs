using System;
using System.Threading.Tasks;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.BusinessLayer.LogicalObjects.Telemetry
{
    /// <summary>
    /// Sends registered commands through one action off the caller's thread, one at a time. A command
    /// registered while another is being sent waits; a newer one replaces it, so only the latest is
    /// sent next. Written for TelemetryService (preset and tour recalls).
    /// </summary>
    public sealed class SimpleAsyncCommandSender<T> : IDisposable
    {
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<SimpleAsyncCommandSender<T>>();

        private readonly Action<T> _send;
        private readonly object _lock = new object();
        private T _pending;
        private bool _hasPending;
        private bool _isSending;
        private bool _isDisposed;

        public SimpleAsyncCommandSender(Action<T> send)
        {
            _send = Guard.ArgumentNotNull(send, "send");
        }

        public void RegisterCommand(T command)
        {
            lock (_lock)
            {
                if (_isDisposed) return;
                _pending = command;
                _hasPending = true;
                if (_isSending) return;
                _isSending = true;
            }
            Task.Run(sendPending);
        }

        private void sendPending()
        {
            while (true)
            {
                T command;
                lock (_lock)
                {
                    if (!_hasPending || _isDisposed)
                    {
                        _isSending = false;
                        return;
                    }
                    command = _pending;
                    _pending = default(T);
                    _hasPending = false;
                }

                try
                {
                    _send(command);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Sending command " + command + " failed");
                }
            }
        }

        /// <summary>
        /// Drops a command not sent yet; one being sent runs to its end.
        /// </summary>
        public void Dispose()
        {
            lock (_lock)
            {
                _isDisposed = true;
                _hasPending = false;
                _pending = default(T);
            }
        }
    }
}
