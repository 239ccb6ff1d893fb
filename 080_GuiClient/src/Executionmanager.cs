/*
 * Wraps the remote execution manager found at "ExecutionManager/ExecutionManager". Service start,
 * stop and restart requests go into the configuration transaction when one is set and accepts
 * them, and otherwise go straight to the remote manager. Errors reaching the error handlers are
 * logged, not rethrown. CachedOfferType keeps a plain list of trading offers that callers fill
 * through offersList and query with a predicate.
 */
using System;
using ConfiguratorInterface;
using garvito.ngp.Common;
using garvito.ngp.Application;
using garvito.ngp.Common.Logging;
using garvito.ru.InfraServer;
using omg.org.CosNaming;

namespace GuiClient
{
    class ExecutionManagerHelper : IExecutionManager
    {
        private readonly Robust<ExecutionManager> _executionManager;
        private readonly IConfiguartionTransaction _transaction;

        /// <summary>
        /// The transaction defaults to null, in which case every operation is sent to the remote
        /// manager.
        /// </summary>
        public ExecutionManagerHelper(IContainer container, IConfiguartionTransaction transaction = null)
        {
            _executionManager=new Robust<ExecutionManager>(() => container.FindExternalObject("ExecutionManager/ExecutionManager") as ExecutionManager);
            _transaction = transaction;
        }

        #region IExecutionManager Members

        public void Start(NameComponent[] name, bool withDependencies)
        {
            var serviceName = CorbaHelpers.GetServiceName(name);
            // A refused start (TryAddStartOperation returning false) falls through to the remote
            // call; the log line names the service but not the exception.
            if(_transaction == null || !_transaction.TryAddStartOperation(serviceName, withDependencies))
                _executionManager.ExecuteMethod(executionManager => executionManager.Start(serviceName, withDependencies), e => Log.Error("Can't start service: {0}", CorbaHelpers.CosNameToString(serviceName)));
        }

        public void Stop(String serviceName, bool withDependencies = false)
        {
            // Converts the string form to a name and takes the same route as the other overload.
            Stop(CorbaHelpers.StringToCosName(serviceName), withDependencies);
        }

        public void Stop(NameComponent[] name, bool withDependencies = false)
        {
            var serviceName = CorbaHelpers.GetServiceName(name);
            // The remote stop goes through _Stop, not Stop.
            if (_transaction == null || !_transaction.TryAddStopOperation(serviceName, withDependencies))
                _executionManager.ExecuteMethod(executionManager => executionManager._Stop(serviceName, withDependencies), e => Log.Error("Can't stop service: {0}", CorbaHelpers.CosNameToString(serviceName)));
        }

        public void RestartService(NameComponent[] name)
        {
            var serviceName = CorbaHelpers.GetServiceName(name);
            if (_transaction == null || !_transaction.TryAddRestartOperation(serviceName))
                _executionManager.ExecuteMethod(executionManager => executionManager.RestartService(serviceName), e => Log.Error("Can't restart service: {0}", CorbaHelpers.CosNameToString(serviceName)));
        }

        public void StartApplications()
        {
            // Application-wide start and stop never pass through the transaction.
            _executionManager.ExecuteMethod(em => em.StartApplications(), e => Log.Error("Can't start applications"));
        }

        public void StopApplications()
        {
            _executionManager.ExecuteMethod(em => em.StopApplications(), e=> Log.Error("Can't stop applications"));
        }

        #endregion
    }

    public class CachedOfferType : IUnitypeOffers
    {
        private System.Collections.Generic.List<omg.org.CosTrading.Offer> _offers = new System.Collections.Generic.List<omg.org.CosTrading.Offer>();

        public CachedOfferType()
        {

        }

        public omg.org.CosTrading.Offer[] Filter(FilterPredicate condition)
        {
            var result = new System.Collections.Generic.List<omg.org.CosTrading.Offer>();
            // Matches keep the list order; no match gives an empty array, not null.
            foreach (omg.org.CosTrading.Offer offer in offersList)
            {
                if (condition(offer))
                    result.Add(offer);
            }
            return result.ToArray();
        }

        public omg.org.CosTrading.Offer? FilterOne(FilterPredicate condition)
        {
            // Returns the first match in list order, or null when none matches.
            foreach(omg.org.CosTrading.Offer offer in offersList)
            {
                if (condition(offer))
                    return offer;
            }

            return null;
        }

        public System.Collections.Generic.List<omg.org.CosTrading.Offer> offersList
        {
            get
            {
                // The live list is returned, so the offers callers add to it are what Filter and
                // FilterOne search.
                return _offers;
            }
        }
    }
}
