/*
 * Reads the messages of one GetCamerasByComponents server stream one at a time. The call starts in
 * the constructor with a read-operation deadline. Each MoveNext waits for the next message under
 * the matching timeout and stores it as Current. There is no paging and no cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Domain;
using Grpc.Core;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class GetCamerasByComponentsIterator : IDisposable
    {
        private GetCamerasByComponentsResponse _resp;
        private readonly DRAREREX.BusinessLayer.Contracts.IRootContainer _root;
        private readonly DomainService.DomainServiceClient _client;
        private AsyncServerStreamingCall<GetCamerasByComponentsResponse> _stream;

        public GetCamerasByComponentsIterator(DRAREREX.BusinessLayer.Contracts.IRootContainer root,
            GetCamerasByComponentsRequest req)
        {
            _root = root;
            _client = new DomainService.DomainServiceClient(root.Connection.CallInvoker);
            // The request is sent here, so constructing the iterator already starts the call.
            _stream = _client.GetCamerasByComponents(req, null,
                _root.DeadlineService.Deadline((object) _client, DRAREREX.BusinessLayer.Contracts.DeadlineService.EServiceOpertions.Read));
        }

        public async Task<bool> MoveNext()
        {
            var result = await Connection.GrpcConnection.WithTimeout(_stream.ResponseStream.MoveNext(),
                _root.DeadlineService.Timeout(_client, DRAREREX.BusinessLayer.Contracts.DeadlineService.EServiceOpertions.Read),
                default(CancellationToken));
            if (result)
            {
                _resp = _stream.ResponseStream.Current;
            }

            return result;
        }

        /// <summary>
        /// Null before the first successful MoveNext; still holds the last message after the stream
        /// ends.
        /// </summary>
        public GetCamerasByComponentsResponse Current => _resp;

        public void Dispose()
        {
            _stream?.Dispose();
        }
    }
}
