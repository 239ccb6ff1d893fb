using DRAREREX.BusinessLayer.Contracts.Connection;
using System;
using System.Threading;

namespace DRAREREX.BusinessLayer.NblServices.Connection
{
	/// <summary>
	/// The class that stores timeout cancellation tokens and allows expanding them by calling a special method.
	/// It should finish either in case of communication broke up (and then an exception will be thrown), or in case of communication establish.
	/// </summary>
	/// <seealso cref="DRAREREX.BusinessLayer.Contracts.Connection.IStreamDeadlineToken" />
	public class StreamDeadlineToken : IStreamDeadlineToken
	{
		#region Fields

		/// <summary>
		/// This timer will be logically closed only in the same time when the whole object is closed.
		/// This member is used to allow increasing time for the <see cref="_token" />
		/// </summary>
		private readonly CancellationTokenSource _expandableToken;

		private readonly CancellationTokenSource _token;
		private readonly int _batchTimeoutSeconds;

		#endregion Fields

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="StreamDeadlineToken"/> class.
		/// </summary>
		/// <param name="cancellation">Allows to break token by destructor.</param>
		/// <param name="batchTimeoutSeconds">The batch timeout seconds, that means timeOut to wait for a new record.</param>
		public StreamDeadlineToken(CancellationToken cancellation, int batchTimeoutSeconds)
		{
			_batchTimeoutSeconds = batchTimeoutSeconds;
			// The timer starts at construction, so the first batch window begins before any read.
			_expandableToken = new CancellationTokenSource(getCancellationTime());
			// Linking lets either the expiring timer or the outer cancellation end the stream; the
			// linked source is what callers see.
			_token = CancellationTokenSource.CreateLinkedTokenSource(_expandableToken.Token, cancellation);
		}

		#endregion Constructor

		#region Properties

		/// <summary>Gets the current token.</summary>
		/// <value>The token.</value>
		public CancellationToken Token => _token.Token;

		#endregion Properties

		#region Methods

		/// <summary>Expands the current token.</summary>
		public void Expand()
		{
			// CancelAfter resets the pending timer, so calling Expand extends the deadline rather
			// than adding to it; once the timer has fired, this has no effect.
			_expandableToken.CancelAfter(getCancellationTime());
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			_expandableToken.Dispose();
			_token.Dispose();
		}

		/// <summary>
		/// With zero seconds the token fires at once and every call to Expand cancels immediately.
		/// </summary>
		private TimeSpan getCancellationTime()
		{
			return TimeSpan.FromSeconds(_batchTimeoutSeconds);
		}
		#endregion Methods

	}
}
