/*
 * Writes the motion detector macros of several pending setups into configuration storage in one
 * SetMacros call, then reports the shared outcome back to each setup. The command runs outside a
 * transaction, and OnComplete or OnError tells every queued item whether it succeeded.
 */
using System.Threading.Tasks;
using System.Threading;
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Channels;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.System.Configuration.Controllers.Devices.UnattachedIpDevices;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    public class BatchMotionDetectorSetupCommand : ICommandWithResultNotification
    {
        private IEnumerable<MotionDetectorSetup> _queue;
        private ISystemConfigurationStorage _storage;

        public event EventHandler Completed;
        public event EventHandler Error;

        public bool EnableTransaction { get { return false; } }

        public BatchMotionDetectorSetupCommand(ISystemConfigurationStorage storage, IEnumerable<MotionDetectorSetup> queue)
        {
            _queue = queue;
            _storage = storage;
        }

        public Task ExecuteAsync(CancellationToken token = default) { Execute(); return Task.CompletedTask; }

        public void Execute()
        {
            try
            {
                // Each item's macro is stored under its Guid, so when two items share a Guid only
                // the later one is kept. Only a cancellation is caught here; any other exception
                // leaves this method.
                _storage.SetMacros(macros => _queue.ForEach(item =>
                {
                    var doubleMacros = item.CreateMotionDetectorMacro();
                    macros[doubleMacros.Guid] = doubleMacros;
                }));
            }
            catch (OperationCanceledException)
            {
                OnError();
            }
        }

        public void OnComplete()
        {
            _queue.ForEach(item => item.OnComplete(true));
            Completed.Call(this);
        }

        public void OnError(string errorMessage = null)
        {
            // Every queued setup is told it failed, whatever the message; OnFatalError ends up
            // here too.
            _queue.ForEach(item => item.OnComplete(false));
            Error.Call(this);
        }

        public void OnFatalError(string errorMessage)
        {
            OnError();
        }
    }
}
