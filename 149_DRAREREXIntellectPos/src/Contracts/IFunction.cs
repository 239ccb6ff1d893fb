/*
 * Read-only pairing of a POS function number with its name.
 */
namespace DRAREREX.Intellect.Pos.Contracts
{
    public interface IFunction
    {
        int FunctionNumber { get; }
        string FunctionName { get; }

    }
}
