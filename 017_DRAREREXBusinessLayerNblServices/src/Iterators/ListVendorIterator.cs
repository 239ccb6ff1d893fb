/*
 * Two catalog iterators page through the devices catalog's V2 streaming calls. ListVendorIterator
 * yields the vendor names for a category. ListDeviceIterator yields the devices for a category and
 * vendor. Both write each response's NextPageToken back into their request, so the next call
 * continues from the last page, and both expose the latest response's list as the current batch.
 */
using System.Collections.Generic;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using Device = Norvivio.Bl.Config.Device;
using ListDevicesRequest = Norvivio.Bl.Config.ListDevicesRequest;
using ListDevicesResponse = Norvivio.Bl.Config.ListDevicesResponse;
using ListVendorsRequest = Norvivio.Bl.Config.ListVendorsRequest;
using ListVendorsResponse = Norvivio.Bl.Config.ListVendorsResponse;

namespace DRAREREX.BusinessLayer.NblServices.Iterators
{
	internal class ListVendorIterator : BaseAsyncStreamingIterator<string, ListVendorsRequest, ListVendorsResponse>
	{
		public ListVendorIterator(IRootContainer root, ListVendorsRequest request, CancellationToken token)
			: base(root, request, token)
		{
		}

		protected override string NextPageToken
		{
			// An empty string when there is no response or no token.
			get { return Response?.NextPageToken ?? string.Empty; }
		}
		protected override void SetPageToken()
		{
			// Mutates the request in place for the next page.
			Request.PageToken = NextPageToken;
		}

		protected override string RequestToString()
			=> $"category={Request.Category}";

		protected override IEnumerable<string> CurrentItems =>
			Response?.Vendors;

		protected override IStreamCall<ListVendorsResponse> Call(
			CancellationToken token, out GrpcChannelIdentity channelId) =>
			Root.Grpc.GetStreamingCall<Norvivio.Bl.Config.DevicesCatalog.DevicesCatalogClient, ListVendorsResponse>(
				grpc => grpc.Client.ListVendorsV2(Request, deadline: grpc.Deadline, cancellationToken: token),
				Root.DeadlineService, token, out channelId
			);
	}

	internal class ListDeviceIterator : BaseAsyncStreamingIterator<Device, ListDevicesRequest, ListDevicesResponse>
	{
		public ListDeviceIterator(IRootContainer root, ListDevicesRequest request, CancellationToken token)
			: base(root, request, token)
		{
		}

		protected override string NextPageToken
		{
			// An empty string when there is no response or no token.
			get { return Response?.NextPageToken ?? string.Empty; }
		}
		protected override void SetPageToken()
		{
			// Mutates the request in place for the next page.
			Request.PageToken = NextPageToken;
		}

		protected override string RequestToString()
			=> $"category={Request.Category}, vendor={Request.Vendor}";

		protected override IEnumerable<Device> CurrentItems =>
			Response?.Devices;

		protected override IStreamCall<ListDevicesResponse> Call(
			CancellationToken token, out GrpcChannelIdentity channelId) =>
			Root.Grpc.GetStreamingCall<Norvivio.Bl.Config.DevicesCatalog.DevicesCatalogClient, ListDevicesResponse>(
				grpc => grpc.Client.ListDevicesV2(Request, deadline: grpc.Deadline, cancellationToken: token),
				Root.DeadlineService, token, out channelId
			);
	}
}
