using System;
using System.Collections.Generic;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts.Save;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.Model.Save
{
    /// <summary>
    /// Save map and layout processor.
    /// </summary>
    public class SaveMapAndLayoutProcessor : ISaveMapAndLayoutProcessor, IDisposable
    {
        #region Static fields

        /// <summary>
        /// The field is static but is set in every constructor, so all instances share whichever
        /// processor was resolved last.
        /// </summary>
        private static AsyncCommandProcessor _commandProcessor;

        #endregion

        #region Private fields

        private readonly Queue<ISaveCommand> _commands;
        private ISaveCommand _lastCommand;
        private bool _isSaveInProgress;
        private bool _wasErrorInSomeSaveCommand;

        #endregion

        #region Public properties

        /// <summary>
        /// Indicates save process is in progress now or not.
        /// </summary>
        public bool IsSaveInProgress
        {
            get
            {
                return _isSaveInProgress;
            }

            private set
            {
                // Events fire only on a real change, so queueing more commands during a save does
                // not raise SaveProcessStarted again.
                if (_isSaveInProgress == value)
                {
                    return;
                }

                _isSaveInProgress = value;

                if (_isSaveInProgress)
                {
                    onSaveProcessStarted();
                }
                else
                {
                    // Completion reports success only if no command since the queue last went idle
                    // reported an error.
                    onSaveProcessCompleted(!_wasErrorInSomeSaveCommand);
                }
            }
        }

        #endregion

        #region Public events

        /// <summary>
        /// Occurs when save process has been ended.
        /// </summary>
        public event EventHandler<SaveProcessCompletedEventArgs> SaveProcessCompleted;

        /// <summary>
        /// Occurs when save process has been started.
        /// </summary>
        public event EventHandler SaveProcessStarted;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveMapAndLayoutProcessor"/> class.
        /// </summary>
        public SaveMapAndLayoutProcessor()
        {
            _commandProcessor = ServiceLocator.GetInstance<AsyncCommandProcessor>();
            _commands = new Queue<ISaveCommand>();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Adds command to be proceed.
        /// </summary>
        /// <param name="saveCommand">Save command.</param>
        public void AddCommand(ISaveCommand saveCommand)
        {
            _commands.Enqueue(saveCommand);

            // A non-null _lastCommand means a command is running. The new one then waits in the
            // queue and is picked up when the current one completes.
            if (_lastCommand == null)
            {
                // The error flag is reset only when a new batch starts, so errors add up across
                // every command in one busy period.
                _wasErrorInSomeSaveCommand = false;

                checkCommandsQueue();
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Only queued commands are cancelled here; the command already running keeps its
            // subscription.
            foreach (ISaveCommand saveCommand in _commands)
            {
                destroySaveCommand(saveCommand);
            }

            _commands.Clear();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Checks whether command queue is empty or not.
        /// </summary>
        private void checkCommandsQueue()
        {
            if (_commands.Count > 0)
            {
                _lastCommand = _commands.Dequeue();

                // Subscription happens before Enqueue, so a command that completes synchronously
                // still reaches the handler.
                subscribeToCommand(_lastCommand);

                // Setting this raises SaveProcessStarted only for the first command of a batch;
                // later commands leave it already true.
                IsSaveInProgress = true;

                _commandProcessor.Enqueue(_lastCommand);
            }
            else
            {
                // Clearing _lastCommand lets the next AddCommand start a new batch.
                _lastCommand = null;

                IsSaveInProgress = false;
            }
        }

        /// <summary>
        /// Performs command subscription.
        /// </summary>
        /// <param name="saveCommand">Save command to be subscribed to.</param>
        private void subscribeToCommand(ISaveCommand saveCommand)
        {
            saveCommand.SaveProcessCompleted += saveCommand_SaveProcessCompleted;
        }

        /// <summary>
        /// Performs destruction of save command.
        /// </summary>
        /// <param name="saveCommand">Save command to be destroyed.</param>
        private void destroySaveCommand(ISaveCommand saveCommand)
        {
            saveCommand.SaveProcessCompleted -= saveCommand_SaveProcessCompleted;
            saveCommand.Cancelled = true;
        }

        #region Event handling

        /// <summary>
        /// Handles 'save process completed' event in save command.
        /// </summary>
        /// <param name="sender">EIther null or save command instance.</param>
        /// <param name="e">Event arguments.</param>
        private void saveCommand_SaveProcessCompleted(object sender, SaveProcessCompletedEventArgs e)
        {
            var saveCommand = sender as ISaveCommand;
            if (saveCommand == null)
                return;

            var synchronizeInvoke = ServiceLocator.GetInstance<ISynchronizeInvoke>();
            // Queue state is touched only on the UI thread. When marshalling happens, onCompleted
            // runs there and this call returns.
            if (synchronizeInvoke.SyncMarshalToUIThreadIfRequired<ISaveCommand>(onCompleted, saveCommand))
                return;

            onCompleted(saveCommand);
        }

        private void onCompleted(ISaveCommand saveCommand)
        {
            // An OR keeps any earlier error, so one failed command marks the whole batch as
            // unsuccessful.
            _wasErrorInSomeSaveCommand |= saveCommand.ErrorOccurred;

            // The handler is detached before the next command starts, so a late second completion
            // from this command is not counted.
            destroySaveCommand(saveCommand);

            checkCommandsQueue();
        }

        /// <summary>
        /// Raises 'save process completed' event.
        /// </summary>
        /// <param name="isSuccessful">Flag that indicates whether save operation is completed successfuly or not.</param>
        private void onSaveProcessCompleted(bool isSuccessful)
        {
            EventHandler<SaveProcessCompletedEventArgs> saveProcessCompletedEventHandler = SaveProcessCompleted;
            if (saveProcessCompletedEventHandler != null)
            {
                saveProcessCompletedEventHandler(this, new SaveProcessCompletedEventArgs(isSuccessful));
            }
        }

        /// <summary>
        /// Raises 'save process started' event.
        /// </summary>
        private void onSaveProcessStarted()
        {
            EventHandler saveProcessStartedEventHandler = SaveProcessStarted;
            if (saveProcessStartedEventHandler != null)
            {
                saveProcessStartedEventHandler(this, EventArgs.Empty);
            }
        }

        #endregion

        #endregion
    }
}
