/*
 * Declares a flag reporting whether a command may run right now.
 */
namespace DRAREREX.Framework.Contracts
{
    public interface ICommandConstraint
    {
        bool CanExecute { get; }
    }
}
