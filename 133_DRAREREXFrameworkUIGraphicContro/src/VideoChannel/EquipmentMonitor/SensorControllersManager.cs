/*
 * Works like the link manager but puts controls in the equipment view's sensor area. Because it
 * derives from LinkControllersManager, its inherited start and stop steps also attach the view and
 * connect delete clicks for any controller view that is an ILinksView.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.EquipmentMonitor
{
    internal class SensorControllersManager : LinkControllersManager
    {
        public SensorControllersManager(IEquipmentView equipmentView, IVerticalContainer sensorContainer) :
            base(equipmentView, sensorContainer)
        {
        }

        protected override void AddEquipmentControls(List<IMovableGraphicControl> controls)
        {
            _equipmentView?.SetSensors(controls);
        }

        protected override void RemoveEquipmentControl(IMovableGraphicControl control)
        {
            _equipmentView?.RemoveSensor(control);
        }
    }
}
