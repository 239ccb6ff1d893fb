/*
 * Event data for a loaded map collection plus a Merge flag, both set by the constructor and both
 * with public setters.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    public class MapCollectionLoadedEventArgs : EventArgs
    {
        public IMapCollection MapCollection { get; set; }

        public bool Merge { get; set; }

        public MapCollectionLoadedEventArgs(IMapCollection mapCollection, bool merge)
        {
            MapCollection = mapCollection;
            Merge = merge;
        }
    }
}
