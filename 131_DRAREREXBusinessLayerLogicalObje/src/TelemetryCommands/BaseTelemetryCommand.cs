/*
 * Template for queued telemetry commands: subclasses supply ProcessExecute, and ExecuteAsync wraps
 * it with optional debug logging, a null-session check and exception logging. The work runs
 * synchronously on the calling thread, and the returned task is already completed, so a failing
 * command never faults the task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.BusinessLayer.LogicalObjects.TelemetryCommands
{
    public abstract class BaseTelemetryCommand : IRemovableCommand
    {
        private ILogger Log
        {
            // A context logger is obtained on every access rather than stored.
            get { return Framework.BaseUtils.Logging.Log.WithContext(this); }
        }

        protected readonly ITelemetryControlSession Telemetry;
        protected readonly TelemetryParamMode Mode;

        protected BaseTelemetryCommand(ITelemetryControlSession telemetry, TelemetryParamMode mode)
        {
            this.Telemetry = telemetry;
            Mode = mode;
            // Local wall-clock time at construction.
            Created = DateTime.Now;
        }

        /// <summary>
        /// By default a command is never removed when a substitute arrives; the focus, iris and
        /// move commands override this.
        /// </summary>
        public virtual bool CanRemove(ICommand substitute)
        {
            return false;
        }

        protected virtual bool LogExecutionOptions { get { return true; } }

        public Task ExecuteAsync(CancellationToken token = default(CancellationToken))
        {
            if (LogExecutionOptions) Log.Debug(string.Concat("Execute ", GetType().Name, "(", this.ToString(), ")"));

            try
            {
                if (this.Telemetry == null)
                {
                    this.Log.Error($"Telemetry is not set.");
                    // With no session the command is logged and skipped instead of throwing.
                    return Task.CompletedTask;
                }

                ProcessExecute();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Execute - command " + GetType().Name + ", exception occurred");
            }
            return Task.CompletedTask;
        }

        protected abstract void ProcessExecute();

        public DateTime Created { get; private set; }
        public bool IsRemoved { get; set; }
    }
}
