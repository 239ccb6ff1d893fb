/*
 * Holds a growable list of event filter parameters and publishes them as criterion parameters.
 * Every change through Add or Remove re-runs FillParameterList, which calls the base fill first
 * and then appends each filter in list order.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    [Serializable]
    public class EventsCriterion : SerializableCriterion
    {
        [Serialize("EventFilters")]
        private List<EventFilterParameter> _filters;

        public EventsCriterion()
        {
            _filters = new List<EventFilterParameter>();
            // A new criterion starts with one default filter, added through Add so that it is
            // enabled and visible.
            Add(new EventFilterParameter());
        }

        public EventsCriterion (SerializationInfo info, StreamingContext context) : base(info, context)
        {
            FillParameterList();
        }

        public void Add(EventFilterParameter parameter)
        {
            // Every added filter is forced to be enabled and visible, whatever state it carried
            // in.
            parameter.IsVisible = true;
            parameter.Enabled = true;
            _filters.Add(parameter);
            FillParameterList ();
        }

        public void Remove (EventFilterParameter parameter)
        {
            _filters.Remove(parameter);
            FillParameterList ();
        }

        protected override void FillParameterList ()
        {
            base.FillParameterList ();
            ParameterList.AddRange(_filters.Cast<IParameter>());
        }
    }
}
