/*
 * Builds camera list, batch-get and by-component requests and wraps each in an iterator bound to
 * the root container and a cancellation token. The list and group methods share one filter helper
 * that chooses how the filter text is placed in the request. Every method returns the iterator
 * without sending anything itself, leaving request execution to the iterator types.
 */
using System.Collections.Generic;
using System.Threading;
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.NblServices.Iterators;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Extensions;

namespace DRAREREX.BusinessLayer.NblServices
{
    public static class CameraDiscovery
    {
        public static Iterators.ListCameraIterator List(IRootContainer root, string filter = "", bool strippedInfo = false, int pageSize = 0, CancellationToken token = default)
        {
            // Delegates to the node-aware overload with an empty node list, so no node restriction
            // is added to the request.
            return List(root, global::System.Array.Empty<string>(), filter, strippedInfo, pageSize, token);
        }

        public static Iterators.ListCameraIterator List(IRootContainer root, IEnumerable<string> nodes, string filter = "", bool strippedInfo = false, int pageSize = 0, CancellationToken token = default)
        {
            var request = new ListCamerasRequest();

            setRequestFilterParam(root, filter, request);

            // The page size is copied as given, so the default 0 reaches the request unchanged.
            request.PageSize = pageSize;
            request.Nodes.AddRange(nodes);
            // strippedInfo selects the Sdk view and otherwise the Full view; for example,
            // strippedInfo true yields EViewMode.Sdk.
            request.View = strippedInfo ? EViewMode.Sdk : EViewMode.Full;

            return new Iterators.ListCameraIterator(root, request, token);
        }

        public static Iterators.ListCameraIterator ListGroupCameras(IRootContainer root, IEnumerable<string> groupIds, string filter="", bool strippedInfo = false, CancellationToken token = default)
        {
            var request = new ListCamerasRequest();
            // Group listing sets neither PageSize nor Nodes, unlike List, so those fields keep the
            // request defaults.
            request.GroupIds.AddRange(groupIds);

            setRequestFilterParam(root, filter, request);

            request.View = strippedInfo ? EViewMode.Sdk : EViewMode.Full;

            return new Iterators.ListCameraIterator(root, request, token);
        }

        public static Iterators.BatchGetCameraIterator BatchGetCameras(IRootContainer root, IEnumerable<string> cameraAccessPoints, CancellationToken token = default)
        {
            var request = new BatchGetCamerasRequest();

            foreach (var accessPoint in cameraAccessPoints)
            {
                // Each access point becomes one ResourceLocator item in input order; duplicates
                // are added as separate items.
                request.Items.Add(new ResourceLocator { AccessPoint = accessPoint });
            }

            return new Iterators.BatchGetCameraIterator(root, request, token);
        }

        public static Iterators.GetCamerasByComponentsIterator GetCamerasByComponents(IRootContainer root, IEnumerable<string> componentAccessPoints, CancellationToken token = default)
        {
            var request = new GetCamerasByComponentsRequest();

            foreach (var accessPoint in componentAccessPoints)
            {
                request.Items.Add(new ResourceLocator { AccessPoint = accessPoint });
            }

            return new Iterators.GetCamerasByComponentsIterator(root, request, token);
        }

        private static void setRequestFilterParam(IRootContainer root, string filter, ListCamerasRequest request)
        {
            // When NgpVersion.Is460Branch(root) holds, the text goes into Filter, with null turned
            // into an empty string.
            if (NgpVersion.Is460Branch(root))
            {
                request.Filter = filter ?? "";
            }
            else if (!filter.IsNullOrEmpty())
            {
                // Otherwise a SearchQuery is set only for a non-empty filter, and it searches the
                // Name field alone; an empty filter leaves Query unset.
                request.Query = new SearchQuery{ Query = filter, SearchFields = { SearchQuery.Types.SearchField.Name } };
            }
        }
    }
}
