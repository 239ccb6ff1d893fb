/*
 * Wraps another detector event and forwards its supplier name, phase type and automatic-rule get
 * and set calls to it, while reporting empty strings for both Name and LocalizedName. Rules set
 * through the wrapper therefore land on the wrapped event.
 */
using garvito.ngp.BusinessLayer;
using System;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules
{
    class EmptyProxyDetector2Event : IDetector2Event
    {
        private IDetector2Event _event;

        public string EventSupplierName
        {
            get { return _event.EventSupplierName; }
        }

        public NotificationPhaseType PhaseType
        {
            get { return _event.PhaseType; }
        }

        public string LocalizedName
        {
            get { return String.Empty; }
        }

        public string Name
        {
            get { return String.Empty; }
        }

        public EmptyProxyDetector2Event(IDetector2Event e)
        {
            // The wrapped event is stored without a null check, so a null argument fails only at
            // the first forwarded call.
            _event = e;
        }

        public IMacro GetAutomaticRules()
        {
            return _event.GetAutomaticRules();
        }

        public void SetAutomaticRules(IMacro macro)
        {
            _event.SetAutomaticRules(macro);
        }
    }
}
