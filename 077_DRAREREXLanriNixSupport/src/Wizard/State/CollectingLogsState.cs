/*
 * Drives the wizard step that runs the log collection operations. The constructor locks navigation
 * and subscribes to the executor's events, ProcessStateSetting starts the batch, and the handlers
 * update the progress page and unlock navigation when the batch ends. Moving on leads to the
 * finish state with the archive path. Aborting stops the executor and unsubscribes.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility.Wizard.Contracts;
using DRAREREX.LanriNix.Support.OperationExecutor;
using DRAREREX.LanriNix.Support.Wizard.Page;

namespace DRAREREX.LanriNix.Support.Wizard.State
{
	/// <summary>
	/// Состояние сбора информации.
	/// </summary>
	public class CollectingLogsState : BaseState<CollectingLogsPage>
    {
		private readonly OperationsExecutor _operationExecutor;
		private readonly string _archiveFilePath;
		private readonly CollectingLogsPage _page;

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="page">CollectingLogsPage.</param>
		/// <param name="previousState">IState.</param>
		/// <param name="factory">StateFactory.</param>
		/// <param name="operationExecutor">OperationsExecutor.</param>
		/// <param name="archiveFilePath">archiveFilePath.</param>
		public CollectingLogsState(
			CollectingLogsPage page, IState previousState, StateFactory factory,
			OperationsExecutor operationExecutor, string archiveFilePath)
			: base(page, previousState, factory)
		{
			// All buttons start disabled, so the step cannot be left before the batch has begun.
			SetNextStateAvailability(false);
			SetPreviousStateAvailability(false);
			SetCancelAvailability(false);

			_page = page.ArgumentNotNull(nameof(page));
			_operationExecutor = operationExecutor.ArgumentNotNull(nameof(operationExecutor));
			_archiveFilePath = archiveFilePath.ArgumentNotNullOrEmpty(nameof(archiveFilePath));
			subscribeCollectorEvent();
		}

        /// <inheritdoc />
        public override IState GetNextState()
        {
            return Factory.CreateFinishState(this, _archiveFilePath);
        }

        /// <inheritdoc />
        public override void ProcessStateSetting()
		{
			_operationExecutor.Start();
		}

        /// <inheritdoc />
        public override void AbortProcess(bool closing)
        {
        	// Handlers are detached before stopping, so events raised during or after the stop no
        	// longer reach the page.
        	unsubscribeCollectorEvent();
			_operationExecutor.Stop();
			// When the wizard is closing, no page change is requested; otherwise the wizard goes
			// back to the previous page.
			if (!closing)
				OnPreviousPageRequested();
        }

		private void unsubscribeCollectorEvent()
		{
			_operationExecutor.ExecutionOfOperationCompleted -= executor_ExecutionOfOperationCompleted;
			_operationExecutor.ExecutionOfOperationStarting -= executor_ExecutionOfOperationStarting;
			_operationExecutor.EndOfExecutingBatchOperations -= executorEndOfExecutingBatchOperations;
			_operationExecutor.StartOfExecutingBatchOperations -= executorStartOfExecutingBatchOperations;
		}

		private void subscribeCollectorEvent()
		{
			_operationExecutor.ExecutionOfOperationCompleted += executor_ExecutionOfOperationCompleted;
			_operationExecutor.ExecutionOfOperationStarting += executor_ExecutionOfOperationStarting;
			_operationExecutor.EndOfExecutingBatchOperations += executorEndOfExecutingBatchOperations;
			_operationExecutor.StartOfExecutingBatchOperations += executorStartOfExecutingBatchOperations;
		}

		private void executorEndOfExecutingBatchOperations(object sender, EventArgs e)
		{
			// Once the batch is finished, Next, Previous and Cancel are all enabled again.
			SetNextStateAvailability(true);
			SetPreviousStateAvailability(true);
			SetCancelAvailability(true);
		}

		private void executorStartOfExecutingBatchOperations(object sender, EventArgs e)
		{
			// While the batch runs, only Cancel stays usable, and the page's step list is cleared.
			SetNextStateAvailability(false);
			SetPreviousStateAvailability(false);
			SetCancelAvailability(true);

			// Page updates go through the page's Invoke, so they run on the thread that owns the
			// page and not on the thread raising the event.
			_page.Invoke(new System.Windows.Forms.MethodInvoker(() => { _page.Clear(); }));
		}

		private void executor_ExecutionOfOperationStarting(
			object sender, OperationStartedEventArgs e)
		{
			_page.Invoke(new System.Windows.Forms.MethodInvoker(() =>
				{
					// The step text is the operation's description, or its name when the
					// description is null or empty.
					_page.AddNewStep(string.IsNullOrEmpty(e.Description) ? e.Name : e.Description);
				}));
		}

		private void executor_ExecutionOfOperationCompleted(
			object sender, OperationCompletedEventArgs e)
		{
			_page.Invoke(new System.Windows.Forms.MethodInvoker(() =>
				{
					_page.CompleteStep(e.WithWarning, e.OperationTimeInSec);
				}));
		}
    }
}
