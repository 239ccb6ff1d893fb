/*
 * Collects a zone's active alerts synchronously, wrapping each one in an AlertProxy together with
 * the zone's camera. It delivers the resulting list through CommandFinished, on the calling
 * thread. ExecuteAsync does all the work before returning an already completed task.
 */
namespace DRAREREX.BusinessLayer.LogicalObjects
{
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading;
    using global::System.Threading.Tasks;

    using DRAREREX.Framework.BaseUtils.Logging;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.Contracts;

    using garvito.ngp.BusinessLayer;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

    public class GetActiveAlertsCommand : ICommand
    {
        private readonly IZone _zone;

        public GetActiveAlertsCommand(IZone zone)
        {
            _zone = zone;
        }

        #region Events

       public event DataEventHandler<IList<IAlert>> CommandFinished;

       #endregion
       
       #region Public methods

        /// <summary>
        /// Execute runs fully on the calling thread, so the returned task is already complete and
        /// the token is never read.
        /// </summary>
        public Task ExecuteAsync(CancellationToken token = default) { Execute(); return Task.CompletedTask; }

        public void Execute()
        {
            Log.Info("[GetActiveAlertsCommand]: Start search active alerts");
            // ToList materializes the list here, so subscribers get a fixed snapshot rather than a
            // query over the zone's live alert collection.
            IList<IAlert> activeAlerts =
                _zone.ActiveAlerts
                    .Select(alert => new AlertProxy(_zone.Camera, alert))
                    .Cast<IAlert>()
                    .ToList();
            Log.Info("[SecuredZoneProxy]: Stop search active alerts. Active alert found: {0}", activeAlerts.Count);

            this.onCommandFinished(activeAlerts);
        }

       #endregion

       #region Private methods

        private void onCommandFinished(IList<IAlert> activeAlerts)
        {
            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot leave it null.
            DataEventHandler<IList<IAlert>> callback = this.CommandFinished;
            if (callback != null)
            {
                callback(this, new DataEventArgs<IList<IAlert>>(activeAlerts));
            }
        }

        #endregion
    }
}
