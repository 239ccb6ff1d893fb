/*
 * Marker drag-and-drop behavior, switched on by Activate and off by Deactivate.
 */
namespace DRAREREX.System.Map.Contracts
{
    public interface IMarkerEntityDragDropStrategy
    {
        void Activate();

        void Deactivate();
    }
}
