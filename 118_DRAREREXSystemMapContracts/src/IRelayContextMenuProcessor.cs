/*
 * Relay context menu that is told the relay's on/off state and raises switch requests carrying a
 * string.
 */
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.Contracts
{
    public interface IRelayContextMenuProcessor : IMarkerEntityContextMenuProcessor
    {
        event DataEventHandler<string> RequestToSwitchRelayState;

        void SetCurrentRelayState(bool isRelayTurnedOn);
    }
}
