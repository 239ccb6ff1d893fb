/*
 * Read-only terminal with string id and name, linked to its IStore.
 */
namespace DRAREREX.Intellect.Pos.Contracts
{
    public interface IPosTerminal
    {
        string Id { get; }
        string Name { get; }
        IStore Store { get; }
    }
}
