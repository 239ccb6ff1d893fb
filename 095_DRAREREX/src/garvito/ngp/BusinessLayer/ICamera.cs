namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A video camera of the domain.
    /// </summary>
    public interface ICamera : IComponent
    {
    }
}
