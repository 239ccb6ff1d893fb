/*
 * Command that starts each observer in the given list, in list order; an exception from one
 * observer propagates and leaves the later ones unstarted.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.Utility.Contracts;

namespace DRAREREX.BusinessLayer.Model.BusinessLayerObserver
{
    internal class ObserverStartCommand : ICommand 
    {
        private readonly IList<IBaseNotificationObserver> _observers;

        public ObserverStartCommand(IList<IBaseNotificationObserver> observers)
        {
            _observers = observers;
        }

        public void Execute()
        {
            foreach (IBaseNotificationObserver observer in _observers)
            {
                observer.Start();
            }
        }

        /// <summary>
        /// Runs synchronously and returns an already completed task; the token is not consulted.
        /// </summary>
        public Task ExecuteAsync(CancellationToken token = default) { Execute(); return Task.CompletedTask; }
   }
}
