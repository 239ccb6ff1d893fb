/*
 * Pages unit descriptors out of the configuration service over a gRPC server stream, one response
 * message per step. The first MoveNext opens the stream with the request, an Accept-Language
 * header and a deadline from the root's deadline service. Each later step reads the next message,
 * and the last one received stays in _response. Current, NotFound and ExternEnumConstraints all
 * read that stored response, and Dispose releases the stream through a composite disposable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using Norvivio.Bl.Config;
using Grpc.Core;
using EServiceOpertions = DRAREREX.BusinessLayer.Contracts.DeadlineService.EServiceOpertions;

namespace DRAREREX.BusinessLayer.NblServices.Configurator
{
    /// <summary>
    /// GetEnumerator returns the same instance, so the stream can be walked only once.
    /// </summary>
    public class ListUnitIterator : IAsyncEnumerable<IReadOnlyList<UnitDescriptor>>, IAsyncEnumerator<IReadOnlyList<UnitDescriptor>>
    {
        readonly ConfigurationService.ConfigurationServiceClient _service;
        readonly IRootContainer _root;
        ListUnitsStreamRequest _request;
        Norvivio.Bl.Config.ListUnitsResponse _response = null;
        AsyncServerStreamingCall<Norvivio.Bl.Config.ListUnitsResponse> _stream = null;
        CompositeDisposable _cleanup;
        Metadata _headers;

        public ListUnitIterator(IRootContainer root, ListUnitsStreamRequest request)
        {
            _root = root;
            _service = new ConfigurationService.ConfigurationServiceClient(root.Connection.CallInvoker);
            _request = request;

            // The stream is created later, so the cleanup reads the field when it runs; if no
            // stream was opened, nothing is disposed.
            _cleanup = new CompositeDisposable(Disposable.Create(()
                                                => { _stream?.Dispose(); }));

            _headers = new Metadata
            {
                root.Connection.AcceptLanguage
            };
        }

        public async Task<bool> MoveNext(CancellationToken cancellationToken)
        {
            // Enumeration ends after disposal, or once the last received message reports MoreData
            // as false, without another read from the stream.
            if (IsDisposed || (_response != null && !_response.MoreData))
            {
                return false;
            }

            try
            {
                if (_response == null)
                {
                    // The stream is opened only on the first call, when no response has been
                    // received yet.
                    _stream = _service.ListUnitsStream(_request, _headers, _root.DeadlineService.Deadline(_service, EServiceOpertions.Streaming), cancellationToken);
                }

                var moved = await _stream.ResponseStream.MoveNext(cancellationToken).ConfigureAwait(false);
                if (moved)
                {
                    _response = _stream.ResponseStream.Current;
                }
                // False means the server closed the stream; the previous response stays readable.
                return moved;
            }
            catch (RpcException e)
            when (e.Status.StatusCode == Grpc.Core.StatusCode.Cancelled)
            {
                // A cancelled call ends the enumeration quietly; any other RpcException propagates
                // to the caller.
                return false;
            }
        }

        public IReadOnlyList<UnitDescriptor> Current
        {
            get
            {
                var list = new List<UnitDescriptor>();

                // Matches text ending in "hosts", any number of slashes and a final segment
                // without a slash, so "hosts/node1" matches and "hosts/node1/x" does not.
                Regex regex = new Regex("hosts\\/*[^\\/]*$");

                // If any unreachable object matches, all unreachable objects are added, each as a
                // stripped, red Node descriptor. DisplayId drops everything up to the first '/',
                // so "hosts/node1" becomes "node1"; with no '/' IndexOf gives -1 and nothing is
                // removed.
                if (_response?.UnreachableObjects != null && _response.UnreachableObjects.Any(o => regex.Match(o).Success))
                {
                    list.AddRange(_response.UnreachableObjects.Select(unit => new Norvivio.Bl.Config.UnitDescriptor
                    {
                        Uid = unit,
                        DisplayId = unit.Remove(0, unit.IndexOf('/') + 1),
                        Type = ((string)UnitType.Node),
                        Status = EUnitStatus.Red,
                        Stripped = true
                    }));
                }

                // Real units follow the synthesized unreachable entries; each read of Current
                // builds a new list.
                if (_response?.Units != null) list.AddRange(_response.Units);
                return list;
            }
        }
        public IReadOnlyList<string> NotFound
        {
            get
            {
                // Null before the first message arrives.
                return _response?.NotFoundObjects;
            }
        }

        public IDictionary<string, EnumerationConstraints> ExternEnumConstraints
        {
            get
            {
                return _response?.ExternEnumConstraints;
            }
        }

        public bool IsDisposed => _cleanup.IsDisposed;

        public void Dispose()
        {
            _cleanup.Dispose();
        }
        public IAsyncEnumerator<IReadOnlyList<UnitDescriptor>> GetEnumerator() => this;
    }
}
