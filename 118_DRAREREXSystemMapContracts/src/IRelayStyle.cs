using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.Contracts
{
    /// <summary>
    /// Style of a relay marker.
    /// </summary>
    public interface IRelayStyle : IMarkerEntityStyle<IRelay>
    {
    }
}
