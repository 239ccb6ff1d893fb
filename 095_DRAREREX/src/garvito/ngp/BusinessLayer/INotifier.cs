namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A notifier of a host that sends mail or SMS messages.
    /// </summary>
    public interface INotifier : IComponent, Drarerex.Ngp.BusinessLayer.Configuration.IConfigurable
    {
        IHost Host { get; }
    }
}
