namespace DRAREREX.System.Video.Controllers.Archive.SearchStrategies
{
    using global::System;
    using global::System.Collections.Generic;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.Utility;
    using DRAREREX.System.Video.Contracts.Model;

    /// <summary>
    /// Collects the archive fragments of one search in portions (declared nowhere; written from
    /// FragmentsCollectStrategyBase and the factory that hands its strategies out): the found fragments are reported
    /// with whether the search is complete, and the next portion is asked for.
    /// </summary>
    public interface ICollectFragmentStrategy : IDisposable
    {
        event DataEventHandler<TimeRange> SearchStarted;

        event DataEventHandler<TimeRange> SearchFinished;

        event DataEventHandler<Pair<IEnumerable<SearchFragment>, bool>> FragmentsFound;

        void SearchForFragments();

        void GetNextResultPortion();
    }
}
