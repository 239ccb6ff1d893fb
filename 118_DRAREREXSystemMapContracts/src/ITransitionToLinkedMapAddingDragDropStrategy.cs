/*
 * Drag-drop strategy that requests adding a linked-map transition marker, or removing one
 * identified by a string.
 */
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.Contracts
{
    public interface ITransitionToLinkedMapAddingDragDropStrategy : IMarkerEntityDragDropStrategy
    {
        event DataEventHandler<ITransitionToLinkedMapMarker> RequestAddTransitionToLinkedMapMarker;
        event DataEventHandler<string> RequestRemoveTransitionToLinkedMapMarker;
    }
}
