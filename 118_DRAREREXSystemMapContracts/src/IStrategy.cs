/*
 * Contract with two parameterless operations, Activate and Deactivate, that implementers supply.
 */
namespace DRAREREX.System.Map.Contracts
{
    public interface IStrategy
    {
        void Activate();
        void Deactivate();
    }
}
