namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A detector of a camera; detectors may hold sub-detectors.
    /// </summary>
    public partial interface IDetector2 : IComponent, Drarerex.Ngp.BusinessLayer.Configuration.IConfigurable
    {
        // The masked (measurement) events a detector sends while they are enabled (133 SensorController).
        event System.EventHandler<MaskedEventArgs> MaskedEvent;

        void EnableMaskEvents(bool enable);
    }
}
