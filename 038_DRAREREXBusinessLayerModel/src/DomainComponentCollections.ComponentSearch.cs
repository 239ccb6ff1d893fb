/*
 * Looks up one camera or common device by name under _root and wraps the first match in an
 * identity object, or returns null when nothing matches. Each method sends a one-item batch
 * request, walks the returned async enumerator with Traverse, reads only its first item and then
 * disposes the enumerator asynchronously.
 */
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.NblServices.Iterators;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Iterator;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Model
{
    public partial class DomainComponentCollections : IDomainComponentCollections, IDisposable
    {
        public async Task<IComponentIdentity> SearchCameraAsync(string cameraName, CancellationToken token)
        {
            await using (var enumerator = CameraDiscovery.BatchGetCameras(_root, new[] {cameraName}, default))
            {
                // Only the first result is read, so further matches for the same name are ignored.
                var component = await enumerator.Traverse().FirstOrDefaultAsync(token).ConfigureAwait(false);
                return component == null ? null : new CameraIdentity(component);
            }
        }


        public async Task<IComponentIdentity> SearchCommonDeviceAsync(string deviceName, CancellationToken token)
        {
            var request = new BatchGetCommonDevicesRequest();
            // The device name goes in AccessPoint of a single locator.
            request.Items.Add(new ResourceLocator
            {
                AccessPoint = deviceName
            });

            // The token is passed to the iterator here and again to FirstOrDefaultAsync.
            await using var enumerator = new BatchGetCommonDevicesIterator(_root, request, token);
            var component = await enumerator.Traverse().FirstOrDefaultAsync(token).ConfigureAwait(false);
            return component == null ? null : new CommonDeviceIdentity(component);
        }
    }
}
