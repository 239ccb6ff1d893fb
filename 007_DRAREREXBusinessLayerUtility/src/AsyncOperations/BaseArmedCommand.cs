/*
 * Base for commands that read or write a zone's armed flag and report the outcome through the
 * Completed event, which carries a bool.
 */
using System.Threading;
using System.Threading.Tasks;

using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;

namespace DRAREREX.BusinessLayer.Utility.AsyncOperations
{
	public abstract class BaseArmedCommand : ICommand
	{
		public event DataEventHandler<bool> Completed;

		protected void OnCompleted(bool armed)
		{
			var completeAction = Completed;
			if (completeAction != null)
				completeAction(this, new DataEventArgs<bool>(armed));
		}

		public abstract void Execute();

		public Task ExecuteAsync(CancellationToken token = default)
		{
			// Runs synchronously on the caller's thread. The returned task carries no result; the
			// result arrives only through Completed.
			Execute();
			return Task.CompletedTask;
		}
	}
}
