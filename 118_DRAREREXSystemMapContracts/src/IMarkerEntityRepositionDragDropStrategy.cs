/*
 * Reposition drag-drop strategy that also hands out its drag object.
 */
namespace DRAREREX.System.Map.Contracts
{
    public interface IMarkerEntityRepositionDragDropStrategy: IMarkerEntityDragDropStrategy
    {
        object GetDragDropObject();
    }
}
