using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.Contracts
{
    /// <summary>
    /// Style of a sensor marker.
    /// </summary>
    public interface ISensorStyle : IMarkerEntityStyle<ISensor>
    {
    }
}
