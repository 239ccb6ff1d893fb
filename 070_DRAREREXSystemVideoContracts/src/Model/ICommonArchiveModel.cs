/*
 * Declares only the track collection change event, which IArchiveModel inherits.
 */
using System;

namespace DRAREREX.System.Video.Contracts.Model
{
    public interface ICommonArchiveModel
    {
        event EventHandler<TrackCollectionChangedEventArgs> TrackCollectionChanged;
    }
}
