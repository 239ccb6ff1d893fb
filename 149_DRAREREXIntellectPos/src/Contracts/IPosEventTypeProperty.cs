/*
 * Describes one event-type property by name, with a hidden flag and an int sort order.
 */
using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.Intellect.Pos.Contracts
{
    public interface IPosEventTypeProperty
    {
        string PropertyName { get; }
        bool IsHidden { get; }
        int Order { get; }
    }
}
