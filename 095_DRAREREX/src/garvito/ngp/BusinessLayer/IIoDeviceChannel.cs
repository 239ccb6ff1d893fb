namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// An input or output channel of an IO device.
    /// </summary>
    public interface IIoDeviceChannel : IComponent
    {
    }
}
