/*
 * Extends a command with a settable removed flag and a check against a substitute command.
 */
namespace DRAREREX.Framework.Utility.Contracts
{
    public interface IRemovableCommand : ICommand
    {
        bool IsRemoved { get; set; }
        bool CanRemove(ICommand substitute);
    }
}
