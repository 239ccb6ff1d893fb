/*
 * A single read-only Name, which INamedObjectContainer uses for lookup.
 */
namespace DRAREREX.BusinessLayer.Contracts
{
    public interface INamedObject
    {
        string Name { get; }
    }
}
