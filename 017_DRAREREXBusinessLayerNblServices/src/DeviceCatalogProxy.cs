/*
 * Gives callers access to a device catalog held behind a root container's gRPC executor. The list
 * methods build a request, enumerate results through an iterator, and collect them into a list.
 * The single-device lookup makes one gRPC call bounded by a deadline for the Get operation.
 * Overloads without a node name pass an empty string to the full versions.
 */
using Norvivio.Bl.Config;
using static Norvivio.Bl.Config.DevicesCatalog;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.NblServices.Iterators;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Iterator;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class DeviceCatalogProxy : IDeviceCatalogProxy
    {
        /// <summary>
        /// Supplies both the gRPC executor and the deadline service used by every remote call in
        /// this class.
        /// </summary>
        private readonly IRootContainer _root;

        public DeviceCatalogProxy(IRootContainer root)
        {
            _root = root;
        }

        public async Task<List<Device>> GetDevicesAsync(EDeviceCategory category, string vendor, string nodeName, CancellationToken token = default)
        {
            // The iterator is disposed asynchronously when the method leaves, whether all results
            // were collected or an exception or cancellation escaped.
            await using var iterator = new Iterators.ListDeviceIterator(_root, new ListDevicesRequest { NodeName = nodeName, Category = category, Vendor = vendor }, token);
            return await iterator.Traverse().ToListAsync(token).ConfigureAwait(false);
        }

        public async Task<Device> GetDeviceAsync(string vendor, string model, string nodeName, CancellationToken token = default)
        {
            // The deadline is computed for this client and the Get operation. The call can end on
            // either that deadline or the cancellation token.
            var response = await _root.Grpc.ExecuteAsync<DevicesCatalogClient, GetDeviceResponse>(
                client => client.GetDeviceAsync(new GetDeviceRequest { NodeName = nodeName, Vendor = vendor, Model = model },
                                                deadline: _root.DeadlineService.Deadline(client, Contracts.DeadlineService.EServiceOpertions.Get),
                                                cancellationToken: token))
                .ConfigureAwait(false);

            // Only the Device part of the response is returned.
            return response.Device;
        }

        public async Task<List<string>> GetVendorsAsync(EDeviceCategory category, string nodeName, CancellationToken token = default)
        {
            await using var iterator = new Iterators.ListVendorIterator(_root, new ListVendorsRequest { NodeName = nodeName, Category = category }, token);
            return await iterator.Traverse().ToListAsync(token).ConfigureAwait(false);
        }

        /// <summary>
        /// An empty node name is forwarded as the node value in the request.
        /// </summary>
        public async Task<List<string>> GetVendorsAsync(EDeviceCategory category, CancellationToken token = default)
            => await GetVendorsAsync(category, "", token).ConfigureAwait(false);

        public async Task<List<Device>> GetDevicesAsync(EDeviceCategory category, string vendor, CancellationToken token = default)
            => await GetDevicesAsync(category, vendor, "", token).ConfigureAwait(false);

        public async Task<Device> GetDeviceAsync(string vendor, string model, CancellationToken token = default)
            => await GetDeviceAsync(vendor, model, "", token).ConfigureAwait(false);

        /// <summary>
        /// Matching is ordinal and ignores case, so "virtual" returns true. A null vendor matches
        /// neither name and returns false.
        /// </summary>
        public bool IsVirtualVendor(string vendor)
            => string.Equals(vendor, "NorviVio", global::System.StringComparison.OrdinalIgnoreCase) ||
               string.Equals(vendor, "Virtual", global::System.StringComparison.OrdinalIgnoreCase);

    }


}
