using DRAREREX.Framework.Utility.Contracts;

namespace DRAREREX.Framework.Utility
{
    public static class CommandExtensions
    {
        /// <summary>
        /// Runs the command on the calling thread and returns when it has finished; a command's own
        /// Execute method is called instead where it has one.
        /// </summary>
        public static void Execute(this ICommand command)
        {
            CallHelper.RunSynchronously(() => command.ExecuteAsync());
        }
    }
}
