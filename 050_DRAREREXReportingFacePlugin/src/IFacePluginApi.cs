/*
 * Describes the plugin's operations as plain .NET calls: uploading a photo from a stream, a camera
 * frame or encoded data, reading photos and reference lists such as servers, cameras and sort,
 * filter and order criteria, and running a face search with paged, sorted and filtered results.
 * Request history can be paged, searched by text and date range, bookmarked and deleted, and faces
 * can gain or lose a category on a given server.
 */
namespace DRAREREX.Reporting.FacePlugin 
{ 
    using System; 
    using System.Collections.Generic; 
    using System.IO; 
    using DRAREREX.Reporting.FacePlugin.Models.Api; 
 
    /// <summary> 
    /// Плагин отчетов распознаваний лиц 
    /// </summary> 
    public interface IFacePluginApi 
    { 
        UploadInfo UploadPhoto(Stream file);

        /// <summary>
        /// The frame is identified by host, camera and timestamp, with login and password passed
        /// alongside.
        /// </summary>
        UploadInfo GrabAndUploadFrame(String host, String login, String password, String camera, DateTime timestamp);

        UploadInfo UploadFrame(String data);
        Stream GetPhoto(Guid photoId); 
        FaceServersList GetFaceServers(); 
        CamerasList GetCameras(); 
        CamerasList GetCamerasCache(); 
 
        IEnumerable<String> AvailableServers { get; } 
        SortCriteriaList GetFaceSortCriteria();
        SortCriteriaList GetRequestSortCriteria(); 
        FilterCriteriaList GetFilterCriteria(); 
        LocalizedConstParam[] GetSortOrders(); 
 
        RequestInfo StartProtocolSearch(ProtocolRequest config, String author); 
        void CancelProtocolSearch(Guid searchId); 
        RequestInfo GetProtocolSearchRequest(Guid searchId); 
        /// <summary>
        /// Sort and filter criteria arrive as strings, with a date sort order given apart from the
        /// main one.
        /// </summary>
        FacePage GetProtocolSearchResult(Guid searchId, Int32 pageIndex, Int32 pageSize, SortOrder dateSortOrder, SortOrder sortOrder, String sortCriteria, String filterCriteria, String filterValue, Boolean clearCache); 
        Stream GetFacePhoto(Guid faceId);

        void SetCategory(string server, Guid faceId, Guid categoryId);
        void RemoveCategory(string server, Guid faceId, Guid categoryId);

        RequestSortCriteriaList GetRequestSortCriterias();
        RequestFilterCriteriaList GetRequestFilterCriterias();
        /// <summary>
        /// Both date bounds are nullable, and options takes one of Nothing, Clear or Refresh from
        /// GetRequestOptions.
        /// </summary>
        RequestPage GetRequests(Int32 pageIndex, Int32 pageSize, SortOrder sortOrder, String sortCriteria, String searchText,
                    DateTime? from, DateTime? to, GetRequestOptions options);
        void SetBookmark(Guid requestId, String[] tags, String comment);
        void DeleteBookmark(Guid requestId);
        void DeleteRequests(Guid[] requestIds);
    } 
} 
