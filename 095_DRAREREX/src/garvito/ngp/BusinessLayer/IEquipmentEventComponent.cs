namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A component that stands for the equipment events of another (older business layer): the camera or device it
    /// serves is its service component.
    /// </summary>
    public interface IEquipmentEventComponent
    {
        IDeviceComponent ServiceComponent { get; }
    }
}
