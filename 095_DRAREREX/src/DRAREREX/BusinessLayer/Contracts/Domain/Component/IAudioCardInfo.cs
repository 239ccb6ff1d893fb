namespace DRAREREX.BusinessLayer.Contracts.Domain.Component
{
    /// <summary>
    /// An audio input device (sound card) of this machine.
    /// </summary>
    public interface IAudioCardInfo
    {
        int DeviceId { get; }

        /// <summary>
        /// Whether the system uses this device as its default input.
        /// </summary>
        bool IsDefaultInput { get; }

        string Name { get; }
    }
}
