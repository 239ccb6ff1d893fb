/*
 * Marker context menu shown for a component name at a point; RequestToRemove carries a string.
 */
using System.Drawing;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.Contracts
{
    public interface IMarkerEntityContextMenuProcessor : IBaseContextMenuProcessor
    {
        event DataEventHandler<string> RequestToRemove;

        void Show(string componentName, Point location);
    }
}
