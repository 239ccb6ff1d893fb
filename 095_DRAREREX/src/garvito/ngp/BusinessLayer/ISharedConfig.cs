namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The configuration the domain's hosts share, as the domain hands it out.
    /// </summary>
    public interface ISharedConfig
    {
    }
}
