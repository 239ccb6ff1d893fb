/*
 * A named property category and whether it starts collapsed.
 */
namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface ICategoryDescriptor
    {
        string Name { get; set; }
        bool CollapsedByDefault { get; set; }
    }
}
