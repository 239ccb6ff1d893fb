namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The export agent of a host that writes video out of the archives.
    /// </summary>
    public interface IMMExportAgent : IComponent, Drarerex.Ngp.BusinessLayer.Configuration.IConfigurable
    {
    }
}
