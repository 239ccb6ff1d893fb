namespace DRAREREX.BusinessLayer.Contracts.Domain
{
    /// <summary>
    /// A component known by its name (its access point in the domain).
    /// </summary>
    public interface INamedComponent
    {
        string Name { get; }
    }
}
