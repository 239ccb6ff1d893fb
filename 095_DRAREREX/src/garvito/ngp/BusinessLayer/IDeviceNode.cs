namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A device of the domain that is not a camera (an access-control or GPS device and the like).
    /// </summary>
    public partial interface IDeviceNode : IComponent
    {
    }
}
