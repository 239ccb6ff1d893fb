using System;
using System.Threading;

namespace DRAREREX.BusinessLayer.Contracts.Connection
{
	/// <summary>
	/// A cancellation token of a streaming call that runs out when no record arrives within the batch
	/// time; Expand gives it the whole time again.
	/// </summary>
	public interface IStreamDeadlineToken : IDisposable
	{
		CancellationToken Token { get; }

		void Expand();
	}
}
