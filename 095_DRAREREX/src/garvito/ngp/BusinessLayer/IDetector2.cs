namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A detector of a camera; detectors may hold sub-detectors.
    /// </summary>
    public interface IDetector2 : IComponent
    {
    }
}
