/*
 * Joins the face, photo, request and editing contracts and adds cancelling a request, clearing
 * cached history or one request's faces for given sort and filter options, and refreshing history.
 */
namespace DRAREREX.Reporting.FacePlugin.Dispatching 
{ 
    using System; 
    using DRAREREX.Reporting.FacePlugin.Contract; 
    using DRAREREX.Reporting.FacePlugin.Models.Api; 
    using Drarerex.FaceService.Contract.Options;
    using FaceSortOptions = DRAREREX.Reporting.FacePlugin.Contract.FaceSortOptions;
    using FaceFilterOptions = DRAREREX.Reporting.FacePlugin.Contract.FaceFilterOptions;
    using RequestSortOptions = DRAREREX.Reporting.FacePlugin.Contract.RequestSortOptions;

    /// <summary> 
    /// Маршрутизирует получение информации об запросах
    /// </summary> 
    public interface IRequestDispatcher : IFaceProvider, IPhotoProvider, IRequestProvider, IRequestEditor
    { 
        void Cancel(Guid requestId); 
        void Clear(RequestSortOptions sort, RequestFilterOptions filter);
        void Clear(Guid requestUid, FaceSortOptions sort, FaceFilterOptions filter);
        /// <summary>
        /// Takes a page count as well as a page size, so one call can cover several history pages
        /// under the same sort and filter.
        /// </summary>
        void RefreshRequests(RequestSortOptions sort, RequestFilterOptions filter, int pageCount, int pageSize);
    } 
} 
