using DRAREREX.Framework.Utility.Contracts;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// A command that runs the given delegate.
    /// </summary>
    public class SimpleCommand : ICommand
    {
        private readonly Func<Task> _execute;

        public SimpleCommand(Action execute)
        {
            _execute = () =>
            {
                execute();
                return Task.CompletedTask;
            };
        }

        public SimpleCommand(Func<Task> execute)
        {
            _execute = execute;
        }

        public Task ExecuteAsync(CancellationToken token = default)
        {
            return _execute();
        }
    }
}
