/*
 * Widget contract for a tree built from a domain by InitTree, with an optional search text, that
 * raises SelectionChanged with a device node.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.MapObjectDialog
{
    public interface IMapObjectTreePanel : IWidget
    {
        void InitTree(IDomain domain, string textSearch = "");
        event DataEventHandler<IDeviceNode> SelectionChanged;
    }
}
