namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A sound output of a host computer.
    /// </summary>
    public interface IHostSpeaker : INotifier
    {
    }
}
