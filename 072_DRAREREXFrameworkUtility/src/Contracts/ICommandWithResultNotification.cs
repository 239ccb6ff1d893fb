namespace DRAREREX.Framework.Utility.Contracts
{
    /// <summary>
    /// A command that is told how its run ended. The configuration command processor calls
    /// OnComplete or OnFatalError for the commands of a batch once the batch's changes are applied,
    /// and OnError when the command itself failed.
    /// </summary>
    public interface ICommandWithResultNotification : ICommand
    {
        /// <summary>
        /// False lets the command run outside the configuration critical section, so that it can
        /// edit the collections.
        /// </summary>
        bool EnableTransaction { get; }

        void OnComplete();

        void OnError(string errorMessage = null);

        void OnFatalError(string errorMessage);
    }
}
