/*
 * Context menu for a video camera marker. Callers supply the available rays and relays through
 * SetAvailableEquipment and the armed state through SetArmedState. The menu answers with request
 * events to add a sensor or relay, switch the armed or private armed state, show a layout or copy
 * a channel.
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.Utility;
using System.Collections.Generic;

namespace DRAREREX.System.Map.Contracts
{
    public interface IVideoCameraContextMenuProcessor : IMarkerEntityContextMenuProcessor
    {
        bool IsVideoOn { get; set; }

        event KeyValueDataEventHandler<string, string> RequestToAddSensor;

        event KeyValueDataEventHandler<string, string> RequestToAddRelay;

        event DataEventHandler<string> RequestToSwitchArmedState;

        event DataEventHandler<string> RequestToSwitchPrivateArmedState;

        event DataEventHandler<string> RequestToShowLayout;

        event DataEventHandler<string> RequestToCopyChannel;

        void SetAvailableEquipment(IEnumerable<IRay> sensorCollection, IEnumerable<IRelay> relayCollection);

        void SetArmedState(bool isArmed);
    }
}
