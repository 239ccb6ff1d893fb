using DRAREREX.BusinessLayer.Contracts.Connection;
using System;
using System.Threading;
using Grpc.Core;

namespace DRAREREX.BusinessLayer.NblServices.Connection
{
	/// <summary>
	/// An instance of this type is returned by a gRPC call created on client side.
	/// Wraps the AsyncServerStreamingCall and extends AsyncServerStreamingCall functionality.
	/// </summary>
	/// <seealso cref="System.IDisposable" />
	public class StreamCall<TResponse> : IStreamCall<TResponse>
	{
		#region Fields

		/// <summary>
		/// The call and the deadline token are disposed together; this wrapper owns both.
		/// </summary>
		private readonly AsyncServerStreamingCall<TResponse> _call;
		private readonly IStreamDeadlineToken _token;

		#endregion Fields

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="StreamCall{TResponse}"/> class.
		/// </summary>
		/// <param name="call">The call.</param>
		/// <param name="token">The token.</param>
		public StreamCall(AsyncServerStreamingCall<TResponse> call, IStreamDeadlineToken token)
		{
			_call = call;
			_token = token;
		}

		#endregion Constructor

		#region Properties

		/// <summary>
		/// Gets instance of rpc call.
		/// </summary>
		/// <value>
		/// The call.
		/// </value>
		public AsyncServerStreamingCall<TResponse> Call => _call;

		/// <summary>
		/// Gets the deadline cancellation token for whole stream.
		/// </summary>
		/// <value>The token.</value>
		public CancellationToken Token => _token.Token;

		/// <summary>
		/// Gets the async enumerator reader for incoming responses.
		/// </summary>
		/// <value>
		/// The response stream.
		/// </value>
		public IAsyncStreamReader<TResponse> ResponseStream => _call.ResponseStream;

		#endregion Properties

		#region Public Methods

		/// <summary>
		/// Expanses the time for streaming call.
		/// </summary>
		public void ExpandToken()
		{
			// Restarts the whole batch timeout from now, so each received record can give the
			// stream another full window.
			_token.Expand();
		}

		/// <summary>
		/// Disposes the call and its internal components
		/// </summary>
		public void Dispose()
		{
			// The call is disposed before the deadline token, so the token's sources are still
			// alive while the call tears down.
			_call.Dispose();
			_token.Dispose();
		}

		#endregion Public Methods
	}
}
