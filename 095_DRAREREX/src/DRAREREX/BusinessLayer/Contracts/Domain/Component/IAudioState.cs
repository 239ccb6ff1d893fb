namespace DRAREREX.BusinessLayer.Contracts.Domain.Component
{
    /// <summary>
    /// A sound source or output that is playing or not.
    /// </summary>
    public interface IAudioState
    {
        PlayState PlayState { get; }
    }
}
