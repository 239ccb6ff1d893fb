/*
 * Runs queued commands in batches while holding a configuration critical section, then reports how
 * the batch went. TakeCommands waits for a batch's first entry. It then drains only entries
 * already queued and stops once the batch has run past the timeout. ExecuteCommand adds each
 * command that returned normally to _doneCommands, a list that TakeCommands replaces for each
 * batch. When a batch ends, the section is released and result-notifying commands are told on a
 * background task whether it completed or hit a deferred-changes error.
 */
#region

using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;

#endregion

namespace DRAREREX.BusinessLayer.Utility
{
	public class AsyncConfigCommandProcessor : AsyncCommandProcessor
	{
		/// <summary>
		/// Milliseconds a batch may keep draining the queue. It is checked only after a command, so
		/// a batch can overrun it by one command's duration.
		/// </summary>
		const int COMMANDS_EXECUTING_TIMEOUT = 10 * 1000;

		private IList<ICommand> _doneCommands;

		public AsyncConfigCommandProcessor(string parent)
			: base(parent)
		{
		}

		protected override IEnumerable<ICommand> TakeCommands(CancellationToken token)
		{
			// A timeout of -1 means the loop blocks until an entry arrives or the token is
			// cancelled.
			while (Queue.TryTake(out var entry, -1, token))
			{
				var applyingErrorMessage = (string) null;

				if (SkipCommand(entry))
					continue;

				IEnumerable<IDisposable> configCriticalSection = Enumerable.Empty<IDisposable>();

				_doneCommands = new List<ICommand>();

				var businessLayerProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();

				// Keeps the error message raised while deferred changes are applied in this batch.
				// A non-empty message turns completion into a fatal error for each recorded
				// command.
				var applyingDeferredChangesErrorHandler = new DataEventHandler<string>(
					(sender, args) => { applyingErrorMessage = args.Data; });

				try
				{
					// Создаем критическую секцию для команды
					configCriticalSection = businessLayerProvider.CreateConfigCriticalSection();

					businessLayerProvider.RootCollection.ApplyingDeferredChangesError += applyingDeferredChangesErrorHandler;

					var commandExecutionTimer = Stopwatch.StartNew();

					int commandsCount = 0;

					yield return entry.Command;

					commandsCount++;

					// A timeout of 0 lets only entries already queued join the batch, so an empty
					// queue ends the batch at once.
					while (Queue.TryTake(out entry, 0, token))
					{
						// Для того чтобы команда могла править коллекции (изменять/создавать/удалять объекты), нужно освободить критическую секцию.
						if (SkipCommand(entry))
							continue;

						if (entry.Command is ICommandWithResultNotification cmdWithResultNot
						    && !cmdWithResultNot.EnableTransaction)
						{
							// Освобождаем критическую секцию
							foreach (var item in configCriticalSection)
								item.Dispose();
							
							configCriticalSection = null;
						}
						
						try
						{
							yield return entry.Command;
						}
						finally
						{
							// Восстанавливаем/перехватываем критическую секцию обратно для того чтобы сериализовать выполнение команды (после продолжения итерация)
							if (configCriticalSection == null)
							{
								configCriticalSection = businessLayerProvider.CreateConfigCriticalSection();
							}
						}

						// For example, with 10500 ms elapsed after a command, the check breaks out
						// and the outer loop blocks for a new batch.
						commandsCount++;

						// Если только пришли команды с сервера,то крит.секция не занимается надолго
						if (commandExecutionTimer.ElapsedMilliseconds > COMMANDS_EXECUTING_TIMEOUT)
							break;
					}

					Log.Debug(string.Format("Commands count = {0}", commandsCount));

					commandExecutionTimer = null;
				}
				finally
				{
					foreach (var item in configCriticalSection)
					{
						item.Dispose();
					} 

					businessLayerProvider.RootCollection.ApplyingDeferredChangesError -= applyingDeferredChangesErrorHandler;

					// Copies the list before the background callback, so replacing _doneCommands
					// in the next batch does not change it.
					var doneCommandWithResultNotification = (from cmd in _doneCommands.OfType<ICommandWithResultNotification>() select cmd).ToList();

					CallHelper.AsyncInvoke(
						() =>
						{
							if (string.IsNullOrEmpty(applyingErrorMessage))
							{
								doneCommandWithResultNotification.ForEach(cmd => cmd.OnComplete());
							}
							else
							{
								doneCommandWithResultNotification.ForEach(cmd => cmd.OnFatalError(applyingErrorMessage));
							}
						},
						CancellationToken.None,
						TaskScheduler.Default);
				}
			}
		}

		protected override async Task ExecuteCommand(ICommand command)
		{
			await base.ExecuteCommand(command).ConfigureAwait(false);
			// Reached only if the base call did not throw.
			_doneCommands.Add(command);
		}

		protected override void OnCommandExecutionError(ICommand command, Exception ex)
		{
			base.OnCommandExecutionError(command, ex);

			if (command is ICommandWithResultNotification withResultNot)
			{
				// The exception itself is not forwarded; OnError receives null.
				withResultNot.OnError(null);
			}
		}
	}
}
