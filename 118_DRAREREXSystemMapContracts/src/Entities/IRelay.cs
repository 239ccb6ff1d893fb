/*
 * Marker entity for a relay, with a settable relay state and style.
 */
using DRAREREX.BusinessLayer.Contracts.Map;

namespace DRAREREX.System.Map.Contracts.Entities
{
    public interface IRelay : IMarkerEntity<IRelayMarker>
    {
        RelayState State { get; set; }
        IRelayStyle Style { get; set; }
    }
}
