using DRAREREX.BusinessLayer.Contracts.Domain;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// An event that a detector of the older business layer (<see cref="IDetector2"/>) can raise.
    /// </summary>
    public interface IDetector2Event : IDetectorEvent
    {
    }
}
