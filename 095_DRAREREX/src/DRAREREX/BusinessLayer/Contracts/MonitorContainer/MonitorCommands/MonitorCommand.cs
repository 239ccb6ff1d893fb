/*
 * Wraps an Action as an IMonitorCommand; Execute runs it and logs any exception instead of letting
 * it reach the caller.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer.MonitorCommands
{
    public class MonitorCommand : IMonitorCommand
    {
        private readonly ILogger _log;
        private readonly Action _action;

        public MonitorCommand(ILogger log, Action action)
        {
            this._log = log;
            this._action = action;
        }

        /// <summary>
        /// Any exception from the action, including a NullReferenceException from a null action, is
        /// caught and logged as an error, so the caller cannot tell whether the action succeeded.
        /// </summary>
        public void Execute()
        {
            try
            {
                this._action();
            }
            catch (Exception e)
            {
                this._log.Error(e, "Error occurred during the monitor action");
            }
        }
    }
}
