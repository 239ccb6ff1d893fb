/*
 * Streams unit descriptors from the configuration service's ListUnitsStream call, sending the
 * Headers metadata with the call. Each response assigned to Response has its not-found and
 * unreachable object names added to lists that grow across the whole stream. The current batch
 * first turns unreachable host entries into stripped node descriptors, then appends the detailed
 * units. Reading stops when the base iterator ends or when a response says MoreData is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Connection;
using Norvivio.Bl.Config;
using Grpc.Core;
using ListUnitsRequest = Norvivio.Bl.Config.ListUnitsStreamRequest;
using ListUnitsResponse = Norvivio.Bl.Config.ListUnitsResponse;

namespace DRAREREX.BusinessLayer.NblServices.Iterators
{
	internal class ListUnitIterator : BaseAsyncStreamingIterator<UnitDescriptor, ListUnitsRequest, ListUnitsResponse>
	{
		/// <summary>
		/// Starts empty and is passed as the call's metadata, so entries added to it before the
		/// call are sent to the server.
		/// </summary>
		public Metadata Headers { get; }

		public ListUnitIterator(IRootContainer root, ListUnitsRequest request, CancellationToken token) : base(root, request, token)
		{
			Headers = new Metadata();
		}

		public IDictionary<string, EnumerationConstraints> ExternEnumConstraints
		{
			// Comes from the latest response only; it is null before the first response.
			get { return Response?.ExternEnumConstraints; }
		}

		public IEnumerable<string> NotFoundItems
		{
			get { return _notFoundItems; }
		}
		public IEnumerable<string> UnreachableItems
		{
			get { return _unreachableItems; }
		}

		protected override ListUnitsResponse Response
		{
			get
			{
				return _response;
			}
			set
			{
				_response = value;
				// A null response clears the current response but keeps the names already
				// collected.
				if (_response == null) return;

				_notFoundItems.AddRange(_response.NotFoundObjects);
				// UnreachableObjects is null-checked before it is added to the list.
				if(_response.UnreachableObjects != null)
					_unreachableItems.AddRange(_response.UnreachableObjects);
			}
		}

		protected override IEnumerable<UnitDescriptor> CurrentItems
		{
			get
			{
				var items = new List<UnitDescriptor>();

				//Добавляем узлы, к которым не менее одного раза не было доступа из тех,
				//которые мы запрашивали.
				if (Response?.UnreachableObjects?.Any(o => _hostRegex.IsMatch(o)) == true)
				{
					// For example, "hosts/Server1" matches the host pattern and gets DisplayId
					// "Server1", the text after the first '/'. Entries that do not end in a
					// hosts/name segment are skipped.
					items.AddRange(Response.UnreachableObjects.Where(o => _hostRegex.IsMatch(o)).Select(unit =>
						new UnitDescriptor
						{
							Uid = unit,
							DisplayId = unit.Substring(unit.IndexOf('/') + 1),
							Type = UnitType.Node,
							Status = EUnitStatus.NwActive,
							Stripped = true
							//Encoding - вроде не используется почти нигде для узлов, апи дает только для Device
						}));
				}

				//Теперь добавляем те, для которых запросили детальную информацию
				if (Response?.Units != null)
				{
					// The detailed units come after the stripped host entries in the batch.
					items.AddRange(Response.Units);
				}

				return items;
			}
		}

		protected override string RequestToString()
			=> $"unitUids={Request.UnitUids.Count}, displayMode={Request.DisplayMode}";

		/// <summary>
		/// MoreData must be explicitly false to end the stream; a missing response does not end it
		/// here.
		/// </summary>
		protected override bool EndOfReader() =>
			base.EndOfReader() || Response?.MoreData == false;

		protected override IStreamCall<ListUnitsResponse> Call(
			CancellationToken token, out GrpcChannelIdentity channelId) =>
			Root.Grpc.GetStreamingCall<ConfigurationService.ConfigurationServiceClient, ListUnitsResponse>(
				grpc => grpc.Client.ListUnitsStream(Request, Headers, grpc.Deadline, token),
				Root.DeadlineService, token, out channelId
			);

		/// <summary>
		/// Matches names that end in "hosts/" followed by a single segment with no further '/'.
		/// </summary>
		private static readonly Regex _hostRegex = new Regex(@"hosts\/[^\/]+$");

		private readonly List<string> _notFoundItems = new List<string>();
		private readonly List<string> _unreachableItems = new List<string>();
		private ListUnitsResponse _response;
	}
}
