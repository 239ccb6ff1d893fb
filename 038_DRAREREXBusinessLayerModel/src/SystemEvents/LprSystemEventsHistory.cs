/*
 * Keeps a system event history that, when given a non-null, non-empty search predicate, reads LPR
 * events matching it, passing the time range, filters, 1000 and the current Offset. Without one,
 * it reads as the base history does.
 */
using System;
using System.Collections.Generic;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
    public class LprSystemEventsHistory : SystemEventsHistory
    {
        private readonly string _searchPredicate;

        public LprSystemEventsHistory(IHost host, DateTime from, DateTime to, IEnumerable<SearchFilter> filters, string searchPredicate)
            : base(host, from, to, filters)
        {
            _searchPredicate = searchPredicate;
        }

        #region Overrides of SystemEventsHistory
        protected override IEnumerable<string> ReadEvents()
        {
            return string.IsNullOrEmpty(_searchPredicate) ? base.ReadEvents() : EventReader.ReadLprEvents(From, To, Filters, _searchPredicate, 1000, Offset);
        }

        #endregion
    }
}
