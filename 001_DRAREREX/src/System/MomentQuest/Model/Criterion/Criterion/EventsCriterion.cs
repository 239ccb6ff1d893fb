/*
 * Criterion built from a changeable list of event filters. Add and Remove edit the private list
 * and then call FillParameterList, which runs the base fill and appends every filter, cast to
 * IParameter, after the base entries, so the parameter list is filled from the current filters.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using DRAREREX.Framework.Utility;
using System.Linq;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    [Serializable]
    public class EventsCriterion : SerializableCriterion
    {
        [Serialize("EventFilters")] private List<EventFilterParameter> _filters;

        public EventsCriterion()
        {
            _filters = new List<EventFilterParameter>();

            // Starts with one default filter, which Add switches on and makes visible.
            Add(new EventFilterParameter());
        }

        public EventsCriterion(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            FillParameterList();
        }

        public void Add(EventFilterParameter parameter)
        {
            // Every added filter is forced visible and enabled, whatever state the caller gave it.
            parameter.IsVisible = true;
            parameter.Enabled = true;
            _filters.Add(parameter);
            FillParameterList();
        }

        public void Remove(EventFilterParameter parameter)
        {
            // List.Remove drops only the first equal entry and does nothing if the filter is
            // absent; the fill runs either way.
            _filters.Remove(parameter);
            FillParameterList();
        }

        protected override void FillParameterList()
        {
            base.FillParameterList();
            ParameterList.AddRange(_filters.Cast<IParameter>());
        }
    }
}
