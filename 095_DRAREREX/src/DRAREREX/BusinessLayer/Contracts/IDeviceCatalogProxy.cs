/*
 * Queries a device catalog by category, vendor and model, returning vendor names, device lists or
 * a single device asynchronously. Each query has two overloads: one takes a node name and the
 * other omits it. Every method takes an optional cancellation token that defaults to none.
 * IsVirtualVendor is a synchronous check on a vendor name.
 */
using Norvivio.Bl.Config;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Contracts
{
	public interface IDeviceCatalogProxy
	{
		Task<List<string>> GetVendorsAsync(EDeviceCategory category, string nodeName, CancellationToken token = default(CancellationToken));
		Task<List<Device>> GetDevicesAsync(EDeviceCategory category, string vendor, string nodeName, CancellationToken token = default(CancellationToken));
		Task<Device> GetDeviceAsync(string vendor, string model, string nodeName, CancellationToken token = default(CancellationToken));

		Task<List<string>> GetVendorsAsync(EDeviceCategory category, CancellationToken token = default(CancellationToken));
		Task<List<Device>> GetDevicesAsync(EDeviceCategory category, string vendor, CancellationToken token = default(CancellationToken));
		Task<Device> GetDeviceAsync(string vendor, string model, CancellationToken token = default(CancellationToken));

		bool IsVirtualVendor(string vendor);
	}
}
