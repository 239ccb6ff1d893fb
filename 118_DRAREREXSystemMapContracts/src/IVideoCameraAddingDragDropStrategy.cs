/*
 * Drag-drop strategy that requests adding a video camera marker, removing one by string, or
 * creating a new map that holds a camera marker.
 */
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.Contracts
{
    public interface IVideoCameraAddingDragDropStrategy : IMarkerEntityDragDropStrategy
    {
        event DataEventHandler<IVideoCameraMarker> RequestAddVideoCameraMarker;
        event DataEventHandler<string> RequestRemoveVideoCameraMarker;
        event DataEventHandler<IVideoCameraMarker> RequestCreateMapWithMarker;
    }
}
