/*
 * Contract for a dialog widget that raises requests to add, edit or remove a map marker. Add and
 * edit pass a string key with a marker style; remove passes only the key.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.MapObjectDialog
{
    public interface IMapObjectDialog: IDialog, IWidget
    {
        event KeyValueDataEventHandler<string, DeviceNodeMarkerStyleInfo> RequestToAddMarker;
        event KeyValueDataEventHandler<string, DeviceNodeMarkerStyleInfo> RequestToEditMarker;
        event DataEventHandler<string> RequestToRemoveMarker;
    }
}
