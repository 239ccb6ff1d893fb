/*
 * Exposes the root's current domain while caching the liveness check. The root is re-queried at
 * most once every ten seconds, and in between IsAlive and Instance reuse the last result. When the
 * domain is missing or the query throws, Instance yields a NullableDomain placeholder, and
 * SponsorHostDomainChanged fires the first time that happens.
 */
using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Model.FakeObjects;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Logging;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Model {
    public class DomainAdapter:IDomainAdapter {
        private const int DELAY_FOR_DOMAIN_CHECK_IN_SECONDS = 10;
        private IDomain _nullDomain;
        private IDomain _currentDomain;
        private readonly IRoot _root;
        /// <summary>
        /// MinValue makes the first IsAlive call always query the root.
        /// </summary>
        private DateTime _lastDomainCheck = DateTime.MinValue;
        
        public DomainAdapter(IRoot root) {
            _root = Guard.ArgumentNotNull(root, "root");
        }

        public event EventHandler SponsorHostDomainChanged;

        public IDomain Instance {
            get {
                return IsAlive
                    ? _currentDomain
                    : _nullDomain;
            }
        }
        public bool IsAlive {
            get {
                return checkDomainAlive();
            }
        }

        private bool checkDomainAlive() {
            // For example, after a check at t=0, calls at t=5s return the cached result and a call
            // at t=11s queries again. Math.Abs also forces a re-query when the clock moves back by
            // more than ten seconds.
            if (Math.Abs((DateTime.Now - _lastDomainCheck).TotalSeconds) > DELAY_FOR_DOMAIN_CHECK_IN_SECONDS) {
                _lastDomainCheck = DateTime.Now;
                try {
                    _currentDomain = _root.Domain;
                }
                catch(Exception ex)
                {
                    Guard.RegisterException(ex, "[DomainAdapter]: Can't get root.Domain");
                    _currentDomain = null;
                }
                if (_currentDomain == null) {
                    Log.Debug("[DomainAdapter].[checkDomainAlive] _currentDomain is null.");
                    // _nullDomain is created only here and never reset, so the event is raised at
                    // most once per adapter, not on every loss of the domain.
                    if (_nullDomain == null) {
                        _nullDomain = new NullableDomain();
                        onSponsorHostDomainChanged();
                    } 
                    return false;
                }
            }
            Log.Debug("[DomainAdapter].[checkDomainAlive] check finished. Return value is {0}.", _currentDomain != null);
            return _currentDomain != null;
        }

        private void onSponsorHostDomainChanged() {
            // Copying to a local keeps the null check and the call on the same delegate, even if
            // the last subscriber leaves in between.
            var handler = SponsorHostDomainChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
