/*
 * Mirrors the plugin API as ASP.NET MVC actions, returning action results for uploads and photos
 * and JSON results for lists, search control and paged results. It adds an upload from a URL and
 * resizing options for photos, and drops some arguments the plain API takes.
 */
namespace DRAREREX.Reporting.FacePlugin 
{ 
    using System; 
    using System.Web; 
    using System.Web.Mvc; 
    using DRAREREX.Reporting.FacePlugin.Models.Api; 
 
    /// <summary> 
    /// Плагин отчетов распознаваний лиц 
    /// </summary> 
    public interface IFacePluginMvcApi 
    { 
        ActionResult UploadPhoto(HttpPostedFileBase file); 

        ActionResult UploadPhotoUrl(String url); 

        /// <summary>
        /// Unlike the plain API, takes no login or password, only host, camera and timestamp.
        /// </summary>
        ActionResult GrabAndUploadFrame(String host, String camera, DateTime timestamp);

        ActionResult UploadFrame(String data);
        /// <summary>
        /// Width, height and cut are all nullable, so a caller may leave any of them out.
        /// </summary>
        ActionResult GetPhoto(Guid photoId, Int32? w, Int32? h, Boolean? cut);
        JsonResult GetFaceServers();
        JsonResult GetCameras();
 
        JsonResult GetSortCriteria();       
        JsonResult GetFilterCriteria();       
         
        JsonResult StartProtocolSearch(ProtocolRequest config); 
        JsonResult CancelProtocolSearch(Guid searchId); 
        JsonResult GetProtocolSearchRequest(Guid searchId); 
        /// <summary>
        /// clearCache is nullable here, while the plain API requires a value.
        /// </summary>
        JsonResult GetProtocolSearchResult(Guid searchId, Int32 pageIndex, Int32 pageSize, SortOrder dateSortOrder, SortOrder sortOrder, String sortCriteria, String filterCriteria, String filterValue, Boolean? clearCache); 
        ActionResult GetFacePhoto(Guid faceId); 

        JsonResult GetRequestSortCriterias();
        JsonResult GetRequestFilterCriterias();
        /// <summary>
        /// options is nullable here, while the plain API requires one.
        /// </summary>
        JsonResult GetRequests(Int32 pageIndex, Int32 pageSize, SortOrder sortOrder, String sortCriteria, String searchText,
                        DateTime? from, DateTime? to, GetRequestOptions? options);
    } 
} 
