/*
 * Declares a widget contract over three groups of movable graphic controls: sensors, relays and
 * links. Each group has a bulk setter, single add and remove calls, and separate visibility and
 * availability switches. Vertical containers and a drawing area come in through their own setters,
 * beside a point hit test, a moving flag and a resize-request event.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using System.Collections.Generic;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor
{
    public interface IEquipmentView : IWidget
    {
        bool IsPointBelongToMovableControl(Point point);

        bool IsMovingEnabled { get; set; }

        event System.EventHandler DockContainerResizeRequested;

        void SetSensors(IEnumerable<IMovableGraphicControl> sensors);

        void AddSensor(IMovableGraphicControl sensor);

        void RemoveSensor(IMovableGraphicControl sensor);

        void SetRelays(IEnumerable<IMovableGraphicControl> relays);

        void AddRelay(IMovableGraphicControl relay);

        void RemoveRelay(IMovableGraphicControl relay);

        void AddLink(IMovableGraphicControl link);

        void RemoveLink(IMovableGraphicControl link);

        void SetLinks(IEnumerable<IMovableGraphicControl> links);

        /// <summary>
        /// The containers come in relay, sensor, links order, not the sensor-first order of the
        /// setters above; all three share one type, so swapped arguments still compile.
        /// </summary>
        void SetContainers(
            IVerticalContainer relayContainer,
            IVerticalContainer sensorContainer, 
            IVerticalContainer linksContainer);

        void ResetView();

        void SetDrawingArea(IVideoFrameDrawingArea drawingArea);
        
        void UpdateLocations();

        void SetSensorsVisibility(bool isVisible);

        void SetSensorsAvailability(bool isEnable);

        void SetRelaysVisibility(bool isVisible);

        void SetRelaysAvailability(bool isEnable);

        void SetLinksVisibility(bool isVisible);

        void SetLinksAvailability(bool isEnable);
    }
}
