/*
 * Places relay controls in the equipment view's relay area and removes them from it, following the
 * base manager's controller lifecycle. Both overrides do nothing when the equipment view is null.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.EquipmentMonitor
{
    internal class RelayControllersManager : EquipmentControllersManager
    {
        public RelayControllersManager(IEquipmentView equipmentView, IVerticalContainer relayContainer) : base(equipmentView, relayContainer)
        {
        }

        protected override void AddEquipmentControls(List<IMovableGraphicControl> controls)
        {
            // SetRelays receives the whole list of controls at once.
            _equipmentView?.SetRelays(controls);
        }

        protected override void RemoveEquipmentControl(IMovableGraphicControl control)
        {
            _equipmentView?.RemoveRelay(control);
        }
    }
}
