using System;
using System.Collections.Concurrent;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Save;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.Model.Save
{
    /// <summary>
    /// Command processor for Save data to server.
    /// </summary>
    public class SaveChangesProcessor : ISaveChangesProcessor
    {
        /// <summary>
        /// A single instance of <see cref="AsyncCommandProcessor"/> shared by all instances of <see cref="SaveChangesProcessor"/> class.
        /// </summary>
        private static AsyncCommandProcessor _commandProcessor;

        /// <summary>Command items</summary>
        private ConcurrentQueue<ISaveCommand> _commands;

        /// <summary>Last executed command</summary>
        private ISaveCommand _lastCommand;

        /// <summary>Is any commands running</summary>
        private bool _isSaveInProgress;

        /// <summary>Has any commands got any error?</summary>
        private bool _wasErrorInSomeSaveCommand;

        /// <summary>
        /// Raised once the queue drains, with success false if any command in the run reported an
        /// error.
        /// </summary>
        public event EventHandler<SaveProcessCompletedEventArgs> SaveProcessCompleted;

        public event EventHandler SaveProcessStarted;

        /// <summary>Is save in progress</summary>
        public bool IsSaveInProgress
        {
            // Setting the property raises SaveProcessStarted or SaveProcessCompleted
            // asynchronously, and only when the value actually changes.
            get { return _isSaveInProgress; }

            private set
            {
                if (_isSaveInProgress == value)
                    return;

                _isSaveInProgress = value;

                if (_isSaveInProgress)
                    CallHelper.AsyncCall(this, SaveProcessStarted);
                else
                    CallHelper.AsyncCall(this, SaveProcessCompleted, new SaveProcessCompletedEventArgs(!_wasErrorInSomeSaveCommand));
            }
        }

        /// <summary>
        /// Is layout save in progress
        /// </summary>
        /// <remarks>Method should be called just in edit mode
        /// because in another mode layouts do not save</remarks>
        public bool IsLayoutSaveInProgress
        {
            // Also counts the running command, which has already been taken off the queue.
            get
            {
                var commands = _commands.ToArray();

                if (_lastCommand != null)
                    commands = commands.Concat(new[] { _lastCommand }).ToArray();

                return commands.Any(command => command is ISaveLayoutCommand);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SaveChangesProcessor()
        {
            // Each new instance overwrites the static shared processor with the one from the
            // service locator.
            _commandProcessor = ServiceLocator.GetInstance<AsyncCommandProcessor>();

            _commands = new ConcurrentQueue<ISaveCommand>();
        }

        /// <summary>
        /// Add command to executing.
        /// </summary>
        /// <param name="saveCommand">Data to execute.</param>
        public void AddCommand(ISaveCommand saveCommand)
        {
            _commands.Enqueue(saveCommand);

            // A null _lastCommand means nothing is running, so this starts a new run and clears
            // the error flag; otherwise the command waits for the current one to complete.
            if (_lastCommand == null)
            {
                _wasErrorInSomeSaveCommand = false;
                checkCommandsQueue();
            }
        }

        /// <summary>
        /// Clear all commands and destroy it.
        /// </summary>
        public void Dispose()
        {
            // Only queued commands are destroyed; the running command stays subscribed until it
            // completes.
            foreach (var saveCommand in _commands)
            {
                destroySaveCommand(saveCommand);
            }

            _commands = new ConcurrentQueue<ISaveCommand>();
        }

        /// <summary>
        /// Check commands queue to execute next command.
        /// </summary>
        private void checkCommandsQueue()
        {
            // Commands run strictly one at a time: the next is dequeued only from the completion
            // of the previous one. An empty queue leaves _lastCommand null and ends the run.
            if (_commands.TryDequeue(out _lastCommand))
            {
                // The subscription is made before the command is handed to the processor, so its
                // Completed event cannot be missed.
                subscribeToCommand(_lastCommand);
                Log.Trace("[SaveChangesProcessor] Command dequeued. Save progress is active");
                IsSaveInProgress = true;

                _commandProcessor.Enqueue(_lastCommand);
            }
            else
            {
                Log.Trace("[SaveChangesProcessor] Commands is empty. Save progress completed");
                IsSaveInProgress = false;
            }
        }

        /// <summary>
        /// Subscribe to events
        /// </summary>
        /// <param name="saveCommand">Command</param>
        private void subscribeToCommand(ISaveCommand saveCommand)
        {
            saveCommand.Completed += saveCommand_Completed;
        }

        /// <summary>
        /// Destroy save command (unsubscribe, dispose)
        /// </summary>
        /// <param name="saveCommand">Command to destroy</param>
        private void destroySaveCommand(ISaveCommand saveCommand)
        {
            saveCommand.Completed -= saveCommand_Completed;

            saveCommand.Dispose();
        }

        /// <summary>
        /// Save Command completed event.
        /// </summary>
        private void saveCommand_Completed(object sender, SaveProcessCompletedEventArgs e)
        {
            var command = sender as ISaveCommand;

            if (command != null)
                onCompleted(command);
        }

        /// <summary>
        /// Saving data completed
        /// </summary>
        private void onCompleted(ISaveCommand saveCommand)
        {
            // Errors accumulate across the whole run until the queue empties.
            _wasErrorInSomeSaveCommand |= saveCommand.ErrorOccurred;

            // Unsubscribes and disposes the finished command before the next is started.
            destroySaveCommand(saveCommand);

            checkCommandsQueue();
        }
    }
}
