/*
 * Declares a strategy that moves to the next or previous position on a track within a time range.
 * Each move returns a success flag and gives either a fragment or a plain time through an out
 * parameter. Its events ask for more data at a given time, and ResetCache drops cached state.
 */
using System;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.Utility;


namespace DRAREREX.System.Video.Contracts.Model
{
    public interface IPositionSearchStrategy
    {
        event DataEventHandler<DateTime> NextPortionOfDataRequested;
        event DataEventHandler<DateTime> PreviousPortionOfDataRequested;
        bool GetNextPosition(Guid trackId, TimeRange range, out SearchFragment newFragment);
        bool GetNextPosition(Guid trackId, TimeRange range, out DateTime position);
        bool GetPreviousPosition(Guid trackId, TimeRange range, out SearchFragment newFragment);
        bool GetPreviousPosition(Guid trackId, TimeRange range, out DateTime position);
        void ResetCache();
    }
}
