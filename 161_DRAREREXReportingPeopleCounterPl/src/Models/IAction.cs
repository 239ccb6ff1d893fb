/*
 * Read-only action contract linking an indexed name and value to a source descriptor id.
 */
namespace DRAREREX.Reporting.PeopleCounterPlugin.Models
{
    public interface IAction
    {
        string Id { get; }
        int Index { get; }
        string Name { get; }
        string Value { get; }
        string SourceDescriptorId { get; }
    }
}
