/*
 * Wraps a synchronous fetch of the domain's shared configuration as an ICommand and hands the
 * result to subscribers through the Completed event rather than through the returned task.
 */
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using garvito.ngp.BusinessLayer;


namespace DRAREREX.BusinessLayer.Configuration
{
    public class GetDomainSharedConfigCommand : ICommand
    {
        #region class variables
        private readonly IDomain _domain;
        #endregion

        #region constructors
        public GetDomainSharedConfigCommand(IDomain domain)
        {
            _domain = domain;
        }
        #endregion

        #region ICommand Members
        /// <summary>
        /// Runs synchronously and returns an already completed task, so callers get the config only
        /// through Completed.
        /// </summary>
        Task ICommand.ExecuteAsync(CancellationToken token)
        {
            ISharedConfig sharedConfig = null;
            try
            {
                _domain.GetSharedConfig(out sharedConfig);
            }
            finally
            {
                // Raised in finally so subscribers hear back even when GetSharedConfig throws;
                // they then receive null and the exception still propagates.
                onCompleted(sharedConfig);
            }
            return Task.CompletedTask;
        }
        #endregion

        #region console
        private void onCompleted(ISharedConfig sharedConfig)
        {
            // Copying the delegate first keeps a concurrent unsubscribe from nulling it between
            // the check and the call.
            DataEventHandler<ISharedConfig> local = Completed;
            if (local != null)
                local(this, new DataEventArgs<ISharedConfig>(sharedConfig));
        }

        /// <summary>
        /// Raised when the command has run; the shared config is passed on as retrieved and may be null.
        /// </summary>
        public event DataEventHandler<ISharedConfig> Completed;
        #endregion
    }
}
