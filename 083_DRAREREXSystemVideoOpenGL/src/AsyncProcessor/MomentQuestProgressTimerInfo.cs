/*
 * Holds a search request, its time range and its query results iterator, all fixed at
 * construction, together with a timer that can be assigned later.
 */
using System.Threading;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using TimeRange = DRAREREX.Framework.Utility.TimeRange;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    public class MomentQuestProgressTimerInfo
    {
        private readonly MomentQuestRequest _request;
        private readonly TimeRange _range;
        private readonly IQueryResultsIterator _queryIterator;

        public MomentQuestRequest Request
        {
            get
            {
                return _request;
            }
        }

        public TimeRange Range
        {
            get
            {
                return _range;
            }
        }

        public IQueryResultsIterator QueryIterator
        {
            get
            {
                return _queryIterator;
            }
        }

        /// <summary>
        /// The only mutable member. This class neither creates nor disposes the timer, so whoever
        /// assigns it manages its lifetime.
        /// </summary>
        public Timer Timer { get; set; }

        /// <summary>
        /// No argument is null-checked; the values are stored as given.
        /// </summary>
        public MomentQuestProgressTimerInfo(MomentQuestRequest request, TimeRange range, IQueryResultsIterator queryIterator)
        {
            _request = request;
            _range = range;
            _queryIterator = queryIterator;
        }
    }
}
