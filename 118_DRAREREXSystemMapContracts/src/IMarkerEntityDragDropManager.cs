/*
 * Disposable manager raising requests to add or remove video camera and linked-map transition
 * markers and to create a map with a camera marker. Removals carry only a string, and the events
 * match those of the two drag-drop strategies.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.Contracts
{
    public interface IMarkerEntityDragDropManager: IDisposable
    {
        event DataEventHandler<IVideoCameraMarker> RequestAddVideoCameraMarker;
        event DataEventHandler<string> RequestRemoveVideoCameraMarker;
        event DataEventHandler<ITransitionToLinkedMapMarker> RequestAddTransitionToLinkedMapMarker;
        event DataEventHandler<string> RequestRemoveTransitionToLinkedMapMarker;
        event DataEventHandler<IVideoCameraMarker> RequestCreateMapWithMarker;
    }
}
