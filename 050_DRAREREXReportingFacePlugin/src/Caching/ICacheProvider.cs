/*
 * Declares a cache that answers face, photo and request-history reads like the providers it
 * extends, and adds writes keyed by server together with the sort and filter options the data was
 * fetched under. Callers can check a cache status per request or per history query, store fetched
 * faces, photos, requests, servers and cameras, and clear entries by date, history query, request
 * query or server list.
 */
namespace DRAREREX.Reporting.FacePlugin.Caching
{
    using System;
    using System.Collections.Generic;
    using Drarerex.FaceService.Contract.Options;
    using DRAREREX.Reporting.FacePlugin.Contract;
    using DRAREREX.Reporting.FacePlugin.Models.Api;
    using FaceSortOptions = DRAREREX.Reporting.FacePlugin.Contract.FaceSortOptions;
    using FaceFilterOptions = DRAREREX.Reporting.FacePlugin.Contract.FaceFilterOptions;
    using RequestSortOptions = DRAREREX.Reporting.FacePlugin.Contract.RequestSortOptions;

    public interface ICacheProvider : IFaceProvider, IPhotoProvider, IRequestProvider, IRequestEditor
    {
        void UpdateRequest(Guid requestUid, String server, RequestStatus status);

        /// <summary>
        /// The status depends on request, server, face sort and face filter together, so one
        /// request under another sort or filter is a separate case.
        /// </summary>
        RequestCacheStatus GetRequestCacheStatus(Guid requestUid, String server, FaceSortOptions sort, FaceFilterOptions filter);

        HistoryCacheStatus GetHistoryCacheStatus(String server, RequestSortOptions sort, RequestFilterOptions filter);

        /// <summary>
        /// Takes the same request, server, sort and filter that GetRequestCacheStatus takes, plus
        /// the faces fetched for that combination.
        /// </summary>
        void AddFaces(Guid requestUid, String server, FaceSortOptions sort, FaceFilterOptions filter, Face[] faces);
        void AddPhotos(FacePhoto[] photos);

        void Clear(DateTime datetime);
        void Clear(RequestSortOptions sort, RequestFilterOptions filter);
        void Clear(Guid requestUid, FaceSortOptions sort, FaceFilterOptions filter);
        void Clear(String[] servers);

        void AddServers(String[] servers);
        void AddRequests(string server, RequestSortOptions sort, RequestFilterOptions filter, RequestInfo[] requests);

        void AddCameras(IEnumerable<Camera> cameras);

        void UpdateDatabase();

    }
}
