namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A network device (IP camera, encoder or IP server) that holds cameras and other equipment.
    /// </summary>
    public interface IIpDevice : IComponent
    {
    }
}
