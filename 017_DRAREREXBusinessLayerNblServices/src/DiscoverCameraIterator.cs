/*
 * Steps through discovery progress messages from a server-streaming gRPC call. The stream is
 * opened through DiscoveryProvider and is reopened when there is no response yet or the last state
 * was not Discovering. Current keeps the last response received. Dispose closes the open stream
 * and makes MoveNext return false.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Reactive.Disposables;
using Norvivio.Bl.Discovery;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class DiscoverCameraIterator : IDisposable
    {
        private readonly IRootContainer _root;
        private readonly CompositeDisposable _cleanup;

        private GetDiscoveryProgressResponse _response;
        private IStreamCall<GetDiscoveryProgressResponse> _stream;
        private GrpcChannelIdentity _channelId;


        public DiscoverCameraIterator(IRootContainer root)
        {
            _root = root;
            // The closure reads _stream when disposal runs, so whichever stream is open at that
            // moment gets disposed.
            _cleanup = new CompositeDisposable(Disposable.Create(() => _stream?.Dispose()));
        }


        public async Task<bool> MoveNext(CancellationToken token)
        {
            if (_cleanup.IsDisposed)
                return false;

            var response = _response;
            // On the first call, or after a round has finished, the old stream is disposed. A new
            // one is opened, and _channelId is replaced with it.
            if (response == null || response.State != EProgressState.Discovering)
            {
                _stream?.Dispose();
                _stream = _root.DiscoveryProvider.GetNodeDiscoveryProgress(token, out _channelId);
            }

            var moveNext = await _root.Grpc.MoveNext(_channelId, _stream).ConfigureAwait(false);
            // Current changes only when a message arrives. When the stream ends, it keeps the last
            // progress.
            if (moveNext)
                _response = _stream.ResponseStream.Current;

            return moveNext;
        }

        public GetDiscoveryProgressResponse Current => _response;


        public void Dispose() => _cleanup.Dispose();
    }
}
