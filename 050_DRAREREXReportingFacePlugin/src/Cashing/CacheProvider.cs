/*
 * Stores and reads back face-search data in a SQL Server cache through a LINQ to SQL data context
 * whose stored procedures do all the work: requests, photos, found faces, request history,
 * servers, cameras, bookmarks and face categories. Most public methods open their own short-lived
 * context from the stored connection string and dispose it before returning. Cached face and
 * request lists are kept per view, keyed by a hash of the filter options plus the sort flags, so
 * writers (AddFaces, AddRequests) and readers (GetFaces, GetRequests, the status and Clear
 * methods) must pass the same options to reach the same rows. UpdateDatabase runs an embedded SQL
 * script to create or update the schema.
 */
using System.Linq;
using System.Collections.Generic;
using DRAREREX.Reporting.FacePlugin.Caching;
using DRAREREX.Reporting.FacePlugin.Models.Api;
using Drarerex.FaceService.Contract.Options;
using DRAREREX.Reporting.FacePlugin.Contract;
using System;
using System.Text.RegularExpressions;
using DRAREREX.Logging;
using System.Data.Linq;
using System.Data.SqlClient;
using DRAREREX.Utility;
using DRAREREX.Framework.Utility;
using System.Data.SqlTypes;
using System.Reflection;
using System.IO;
using FaceSortOptions = DRAREREX.Reporting.FacePlugin.Contract.FaceSortOptions;
using FaceFilterOptions = DRAREREX.Reporting.FacePlugin.Contract.FaceFilterOptions;
using RequestSortOptions = DRAREREX.Reporting.FacePlugin.Contract.RequestSortOptions;
using SortOrder = DRAREREX.Reporting.FacePlugin.Models.Api.SortOrder;

namespace DRAREREX.Reporting.FacePlugin.Cashing
{
    public class CacheProvider : ICacheProvider
    {
        /// <summary>
        /// Source of every data context below; it is checked when the provider is constructed, so
        /// it is never null or empty afterwards.
        /// </summary>
        private readonly string _connectionString;

        public CacheProvider(string connectionString)
        {
            _connectionString = Guard.ArgumentNotNullOrEmpty(connectionString, "connectionString");
        }

        /// <summary>
        /// Schema setup entry point. Failures are logged by updateDatabase and not rethrown, so a
        /// caller cannot tell from this call whether the script succeeded.
        /// </summary>
        public void UpdateDatabase()
        {
            updateDatabase("DRAREREX.Reporting.FacePlugin.Data.FaceCache.sql");
        }

        private void updateDatabase(string scriptName)
        {
            try
            {
                string script = getFromResources(scriptName);
                // GO is a batch separator for SQL tools, not a T-SQL statement, so the script is
                // cut at each GO (any case) and each piece is sent as its own command. A GO only
                // splits when it has whitespace on both sides, e.g. "A\nGO\nB" gives the two
                // commands "A" and "B".
                string[] commands = Regex.Split(script, @"\s[Gg][Oo]\s");
                // Commands run in script order on one context; the first one that throws skips the
                // rest and ends in the catch below.
                using(FaceCacheDataContext context = new FaceCacheDataContext(_connectionString))
                    foreach (string command in commands)
                        context.ExecuteCommand(command);
            }
            catch(Exception e)
            {
                // Swallows every exception after logging, including a missing resource rethrown by
                // getFromResources.
                Log.Error(e, "Updates ReportSystem database with script {0} failed.", scriptName);
            }
        }

        /// <summary>
        /// The name must be the full manifest resource name of this assembly. When no such resource
        /// exists, GetManifestResourceStream returns null and the StreamReader constructor throws,
        /// which is logged and rethrown below.
        /// </summary>
        private string getFromResources(string resourceName)
        {
            // Gets the current assembly.
            Assembly me = GetType().Assembly;

            // Resource is found through Assembly.GetManifestResourceStream(string)
            using (Stream stream = me.GetManifestResourceStream(resourceName))
            {
                try
                {
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        return sr.ReadToEnd();
                    }
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "Error retrieving from Resources. Tried '" + resourceName + @"'" + "\r\n");
                    // Rethrow keeps the original stack; updateDatabase catches it and logs it a
                    // second time.
                    throw;
                }
            }
        }

        /// <summary>
        /// Cameras and Servers are stored as comma-joined strings and split back by GetRequest.
        /// Either array being null makes string.Join throw before the procedure is called.
        /// </summary>
        public void Create(RequestInfo requestInfo)
        {
            using (FaceCacheDataContext context = new FaceCacheDataContext(_connectionString))
            {
                var request = requestInfo.Request;
                context.sp_fpCreateRequest(requestInfo.Uid, requestInfo.Author, requestInfo.StartTime,
                    request.From, request.To, request.SimilarityThreshold, string.Join(",",request.Cameras), 
                    request.PhotoId, string.Join(",", request.Servers));
            }
        }

        /// <summary>
        /// Returns null when the procedure yields no row. Stored times come back with an
        /// unspecified kind and are marked UTC without conversion. The comma lists are trimmed and
        /// empty entries dropped, so "a, ,b" becomes ["a","b"]. Status comes from a separate
        /// function query on the same context.
        /// </summary>
        public RequestInfo GetRequest(Guid requestUid)
        {
            using (FaceCacheDataContext context = new FaceCacheDataContext(_connectionString))
                return context.sp_fpGetRequest(requestUid)
                    .Select(r => new RequestInfo
                        {
                            Uid = r.Id,
                            StartTime = DateTime.SpecifyKind(r.StartTime, DateTimeKind.Utc),
                            Duration = TimeSpan.FromMilliseconds(r.Duration),
                            Status = getRequestStatus(context, requestUid),
                            Request = new ProtocolRequest
                                {
                                    From = DateTime.SpecifyKind(r.From, DateTimeKind.Utc),
                                    To = DateTime.SpecifyKind(r.To, DateTimeKind.Utc),
                                    PhotoId = r.PhotoId,
                                    SimilarityThreshold = r.SimilarityThreshold,
                                    Cameras = r.Cameras.Split(',').Select(c => c.Trim()).Where(c => c.Length > 0).ToArray(),
                                    Servers = r.Servers.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray()
                                }
                        }).FirstOrDefault();
        }

        /// <summary>
        /// Opens a context only to delegate to updateRequest, which AddRequests also calls with its
        /// own shared context.
        /// </summary>
        public void UpdateRequest(Guid requestUid, string server, RequestStatus status)
        {
            using (FaceCacheDataContext context = new FaceCacheDataContext(_connectionString))
                updateRequest(context, requestUid, server, status);
        }

        /// <summary>
        /// Each photo is stored by its own procedure call. A SqlException for one photo is logged
        /// and the loop moves on, so one bad photo does not stop the batch; any other exception
        /// ends the whole call.
        /// </summary>
        public void AddPhotos(FacePhoto[] photos)
        {
            using (FaceCacheDataContext context = new FaceCacheDataContext(_connectionString))
            {
                foreach (FacePhoto photo in photos)
                {
                    try
                    {
                        // A null image is stored as SQL NULL instead of an empty binary.
                        context.sp_fpAddOrUpdatePhoto(photo.Uid, photo.Image != null ? new Binary(photo.Image) : null);
                    }
                    catch (SqlException sqlEx)
                    {
                        Log.Warn(sqlEx, "Photo with Uid={0} was not cached.", photo.Uid);
                    }
                }
            }
        }

        /// <summary>
        /// SingleOrDefault gives null when the photo is not cached and throws if the procedure
        /// returns more than one row.
        /// </summary>
        public FacePhoto GetPhoto(Guid photoUid)
        {
            using (FaceCacheDataContext context = new FaceCacheDataContext(_connectionString))
                return context.sp_fpGetPhoto(photoUid)
                    .Select(p => new FacePhoto
                        {
                            Uid = p.Id,
                            Image = p.Image != null ? p.Image.ToArray() : null,
                            Server = p.Server
                        }).SingleOrDefault();
        }

        /// <summary>
        /// The view key is requestUid, server, Hash(0, filter), whether DateOrder is descending,
        /// the Criteria value as int and whether FaceOrder is descending; GetFaces,
        /// GetRequestCacheStatus and Clear(Guid, ...) build the same key.
        /// </summary>
        public void AddFaces(Guid requestUid, string server, FaceSortOptions sort, FaceFilterOptions filter, Face[] faces)
        {
            using (FaceCacheDataContext context = new FaceCacheDataContext(_connectionString))
            {
                // A null or empty batch adds no faces and instead updates the view status with a
                // true flag; a non-empty batch never makes that call.
                if (faces == null || faces.Length == 0)
                    context.sp_fpUpdateRequestViewStatus(requestUid, server,
                            HashCodeUtility.Hash(0, filter), sort.DateOrder == SortOrder.Descending, (int)sort.Criteria,
                            sort.FaceOrder == SortOrder.Descending, true);
                else
                {
                    foreach (Face face in faces)
                    {
                        // As in AddPhotos, a SqlException skips only the current face after a
                        // warning.
                        try
                        {
                            // Category ids are joined as a comma list, or passed as null when the
                            // face has none, matching the split in GetFaces.
                            context.sp_fpAddFace(requestUid, server, HashCodeUtility.Hash(0, filter),
                                sort.DateOrder == SortOrder.Descending, (int)sort.Criteria,
                                sort.FaceOrder == SortOrder.Descending, face.Uid, face.PhotoId, face.Time,
                                face.Camera, face.CategoryIds != null ? string.Join(",", face.CategoryIds.Select(c => c.ToString()).ToArray()) : null, face.Similarity);
                        }
                        catch (SqlException sqlEx)
                        {
                            Log.Warn(sqlEx, "Face with Uid={0} was not cached.", face.Uid);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads one page of a cached face view. The procedure also returns, through the ref
        /// parameters, whether caching of that view has finished and the total face count; nulls
        /// there become false and 0.
        /// </summary>
        public FacePage GetFaces(Guid requestUid, int pageIndex, int pageSize, FaceSortOptions sort, FaceFilterOptions filter)
        {
            using (FaceCacheDataContext context = new FaceCacheDataContext(_connectionString))
            {
                bool? isCachingCompleted = null;
                int? totalFaces = null;
                Face[] faces = context.sp_fpGetFaces(requestUid, pageIndex, pageSize, HashCodeUtility.Hash(0, filter),
                         sort.DateOrder == SortOrder.Descending, (int)sort.Criteria, sort.FaceOrder == SortOrder.Descending,
                         ref isCachingCompleted, ref totalFaces
                    )
                    .Select(f => new Face
                        {
                            Index = f.rowNumber ?? 0,
                            Uid = f.Id,
                            Time = DateTime.SpecifyKind(f.Time, DateTimeKind.Utc),
                            Camera = f.Camera,
                            CategoryIds = string.IsNullOrEmpty(f.Categories) ? null : f.Categories.Split(',')
                                .Where(s => !string.IsNullOrEmpty(s)).Select(s => new Guid(s)).ToArray(),
                            Similarity = f.Similarity,
                            PhotoId = f.PhotoId ?? Guid.Empty,
                            Server = f.Server,
                        }).ToArray();

                // IsPageComplete is true once caching is finished or the page is full. Example:
                // pageSize 50 with 30 faces gives false while caching is still running, since more
                // faces may arrive, and true once it has finished.
                return new FacePage
                    {
                        RequestUid = requestUid,
                        Faces = faces,
                        IsCachingComplete = isCachingCompleted ?? false,
                        IsPageComplete = (isCachingCompleted ?? false) || (faces.Length >= pageSize),
                        RequestStatus = getRequestStatus(context, requestUid),
                        TotalFaces = totalFaces ?? 0,
                        PageIndex = pageIndex,
                    };
            }
        }

        /// <summary>
        /// A missing status row or null columns read as Completed false and FaceCount 0, so an
        /// uncached view looks unfinished and empty.
        /// </summary>
        public RequestCacheStatus GetRequestCacheStatus(Guid requestUid, string server, FaceSortOptions sort, FaceFilterOptions filter)
        {
            using (FaceCacheDataContext context = new FaceCacheDataContext(_connectionString))
            {
                var status = context.sp_fpGetRequestViewStatus(requestUid, server, HashCodeUtility.Hash(0, filter),
                    sort.DateOrder == SortOrder.Descending, (int)sort.Criteria, sort.FaceOrder == SortOrder.Descending)
                           .FirstOrDefault();
                return new RequestCacheStatus
                    {
                        Completed = status == null || !status.Completed.HasValue ? false : status.Completed.Value,
                        FaceCount = status == null || !status.FaceCount.HasValue ? 0 : status.FaceCount.Value
                    };
            }
        }

        /// <summary>
        /// Request history uses the opposite default: with no status row the history counts as
        /// completed with zero requests.
        /// </summary>
        public HistoryCacheStatus GetHistoryCacheStatus(string server, RequestSortOptions sort, RequestFilterOptions filter)
        {
            using (FaceCacheDataContext context = new FaceCacheDataContext(_connectionString))
            {
                var result = context.sp_fpGetRequestInfoViewStatus(server, HashCodeUtility.Hash(0, filter), sort.Order == SortOrder.Descending, (int)sort.Criteria)
                                    .FirstOrDefault();

                if (result == null)
                    return new HistoryCacheStatus {Completed = true, RequestCount = 0};
                else
                    return new HistoryCacheStatus
                        {
                            Completed = result.Completed,
                            RequestCount = result.RequestCount ?? 0
                        };
            }
        }

        /// <summary>
        /// Wraps a single photo so it gets the same per-item SqlException handling as AddPhotos.
        /// </summary>
        public void AddPhoto(FacePhoto photo)
        {
            AddPhotos(new[] {photo});
        }

        /// <summary>
        /// Removes cached data according to the given time. The log lines bracket the call, so a
        /// missing "OK" line shows the procedure threw or never returned.
        /// </summary>
        public void Clear(DateTime datetime)
        {
            using (FaceCacheDataContext context = new FaceCacheDataContext(_connectionString))
            {
                Log.Info("sp_fpClear({0})...", datetime);
                context.sp_fpClear(datetime);
                Log.Info("sp_fpClear({0}) OK", datetime);
            }
        }

        /// <summary>
        /// Clears one request-history view, keyed the same way AddRequests and GetRequests key it.
        /// </summary>
        public void Clear(RequestSortOptions sort, RequestFilterOptions filter)
        {
            using (FaceCacheDataContext context = new FaceCacheDataContext(_connectionString))
                context.sp_fpClearRequests(HashCodeUtility.Hash(0, filter), sort.Order == SortOrder.Descending, (int)sort.Criteria);
        }

        /// <summary>
        /// Clears one face view; the key must match the one AddFaces used for the rows to be found.
        /// </summary>
        public void Clear(Guid requestUid, FaceSortOptions sort, FaceFilterOptions filter)
        {
            using (FaceCacheDataContext context = new  FaceCacheDataContext(_connectionString))
                context.sp_fpClearRequestView(requestUid, HashCodeUtility.Hash(0, filter),
                    sort.DateOrder == SortOrder.Descending, (int)sort.Criteria, sort.FaceOrder == SortOrder.Descending);
        }

        public void Clear(string[] servers)
        {
            using (FaceCacheDataContext context = new FaceCacheDataContext(_connectionString))
            {
                // Servers are sent as one comma-joined string; the same join is built again for
                // the call.
                string serversStr = string.Join(",", servers);
                Log.Info("sp_fpClearServerCache({0})...", serversStr);
                context.sp_fpClearServerCache(string.Join(",", servers));
                Log.Info("sp_fpClearServerCache({0}) OK", serversStr);
            }
        }

        /// <summary>
        /// Same pattern as AddFaces for the request history of one server: an empty or null batch
        /// only updates the view status with a true flag. Unlike AddFaces there is no try/catch, so
        /// a failing request stops the rest of the batch.
        /// </summary>
        public void AddRequests(string server, RequestSortOptions sort, RequestFilterOptions filter, RequestInfo[] requests)
        {
            using (FaceCacheDataContext context = new FaceCacheDataContext(_connectionString))
            {
                if (requests == null || requests.Length == 0)
                    context.sp_fpUpdateRequestInfoViewStatus(server, HashCodeUtility.Hash(0, filter), sort.Order == SortOrder.Descending, (int) sort.Criteria, true);
                else
                {
                    foreach (RequestInfo request in requests)
                    {
                        Log.Info("sp_fpAddOrUpdateRequestInfo({0}, ...)...", request.Uid);
                        // The given server argument is stored, not request.Request.Servers.
                        // Without a bookmark, comment and tags go in as null; duration is sent in
                        // milliseconds.
                        context.sp_fpAddOrUpdateRequestInfo(request.Uid, server, request.Author,
                                                        HashCodeUtility.Hash(0, filter), sort.Order == SortOrder.Descending, (int)sort.Criteria,
                                                        request.Request.From, request.Request.To, request.Request.SimilarityThreshold,
                                                        string.Join(",", request.Request.Cameras), request.Request.PhotoId,
                                                        request.StartTime, request.Duration.TotalMilliseconds, request.Bookmark != null ? request.Bookmark.Comment : null,
                                                        request.Bookmark != null ? string.Join(",", request.Bookmark.Tags) : null);
                        // Status is optional; when present it is written on the same context right
                        // after the request row.
                        if (request.Status != null)
                            updateRequest(context, request.Uid, server, request.Status);
                        Log.Info("sp_fpAddOrUpdateRequestInfo({0}, ...) OK", request.Uid);
                    }
                }
            }
        }

        public void AddServers(string[] servers)
        {
            using (FaceCacheDataContext context = new FaceCacheDataContext(_connectionString))
                context.sp_fpAddServers(string.Join(",", servers));            
        }

        /// <summary>
        /// The sequence is copied to a list and each camera is added or updated by Id, one
        /// procedure call per camera.
        /// </summary>
        public void AddCameras(IEnumerable<Camera> cameras)
        {
            using (FaceCacheDataContext context = new FaceCacheDataContext(_connectionString))
                cameras.ToList().ForEach(camera => context.sp_fpAddOrUpdateCamera(camera.Id, camera.Name));
        }
        /// <summary>
        /// Reads one page of the cached request history, with the total count and completion flag
        /// from the ref parameters (nulls become 0 and false). Each row triggers its own status
        /// query through getRequestStatus.
        /// </summary>
        public RequestPage GetRequests(int pageIndex, int pageSize, RequestSortOptions sort, RequestFilterOptions filter)
        {
            using (FaceCacheDataContext context = new FaceCacheDataContext(_connectionString))
            {
                int? total = null;
                bool? isCachingCompleted = null;
                var requests = context.sp_fpGetRequests(pageIndex, pageSize, HashCodeUtility.Hash(0, filter), sort.Order == SortOrder.Descending, (int)sort.Criteria, ref total, ref isCachingCompleted)
                  .Select(r => new RequestInfo
                  {
                      Uid = r.Id,
                      Author = r.Author,
                      Duration = TimeSpan.FromMilliseconds(Convert.ToInt32(r.Duration)),
                      StartTime = DateTime.SpecifyKind(r.StartTime.Value, DateTimeKind.Utc),
                      Bookmark = (r.Comment != null || r.Tags != null) ? new Bookmark
                      {
                          Comment = r.Comment,
                          Tags = string.IsNullOrEmpty(r.Tags) ? new string[] { } : r.Tags.Split(new[] { ',' }),
                      } : null,
                      Status = getRequestStatus(context, r.Id),
                      Request = new ProtocolRequest
                      {
                          Cameras = string.IsNullOrEmpty(r.Cameras) ? new string[] { } : r.Cameras.Split(new[] { ',' }),
                          From = DateTime.SpecifyKind(r.From, DateTimeKind.Utc),
                          To = DateTime.SpecifyKind(r.To, DateTimeKind.Utc),
                          PhotoId = r.PhotoId,
                          Servers = string.IsNullOrEmpty(r.Servers) ? new string[] { } : r.Servers.Split(new[] { ',' }),
                          SimilarityThreshold = r.SimilarityThreshold
                      }
                  })
                  .ToArray();

                // Here the page counts as complete only when exactly pageSize rows came back, or
                // caching has finished.
                return new RequestPage
                {
                    IsCachingComplete = isCachingCompleted ?? false,
                    IsPageComplete = (requests.Length == pageSize) || (isCachingCompleted ?? false),
                    PageIndex = pageIndex,
                    TotalCount = total ?? 0,
                    Requests = requests
                };
            }
        }

        /// <summary>
        /// An empty array returns before any connection is opened; a null array makes Any throw.
        /// </summary>
        public void Delete(Guid[] requestIds)
        {
            if (!requestIds.Any())
                return;

            using (FaceCacheDataContext context = new FaceCacheDataContext(_connectionString))
            {
                // Ids are sent as one comma-joined string of their standard Guid text; the same
                // string is built again for the call.
                string requestIdsStr = string.Join(",", requestIds.Select(r => r.ToString()).ToArray());
                Log.Info("sp_fpDeleteRequests({0})...", requestIdsStr);
                context.sp_fpDeleteRequests(string.Join(",", requestIds.Select(r => r.ToString()).ToArray()));
                Log.Info("sp_fpDeleteRequests({0}) OK", requestIdsStr);
            }
        }

        /// <summary>
        /// An empty comment and a null or empty tag array are both sent as null, so clearing a
        /// bookmark and saving one with no content reach the procedure the same way.
        /// </summary>
        public void SetBookmark(Guid request, string[] tags, string comment)
        {
            using (FaceCacheDataContext context = new FaceCacheDataContext(_connectionString))
                context.sp_fpUpdateRequestBookmark(request, string.IsNullOrEmpty(comment) ? null : comment,
                    tags != null && tags.Length != 0 ? string.Join(",", tags) : null);
        }

        public void DeleteBookmark(Guid request)
        {
            // Deletion is a bookmark update with both values null.
            SetBookmark(request, null, null);
        }

        /// <summary>
        /// The category link is written by face and category id only; the server argument does not
        /// reach the procedure.
        /// </summary>
        public void SetCategory(string server, Guid faceId, Guid categoryId)
        {
            using (FaceCacheDataContext context = new FaceCacheDataContext(_connectionString))
                context.sp_fpSetCategory(faceId, categoryId);            
        }

        /// <summary>
        /// Removes the link by face and category id only, like SetCategory.
        /// </summary>
        public void RemoveCategory(string server, Guid faceId, Guid categoryId)
        {
            using (FaceCacheDataContext context = new FaceCacheDataContext(_connectionString))
                context.sp_fpRemoveCategory(faceId, categoryId);
        }

        /// <summary>
        /// A row with a null State counts as Completed and null counters become 0. With no row, a
        /// status in the Error state is returned. SingleOrDefault throws if the function returns
        /// several rows.
        /// </summary>
        private RequestStatus getRequestStatus(FaceCacheDataContext context, Guid requestId)
        {
            return context.fn_fpGetRequestStatus(requestId)
                .Select(s => new RequestStatus
                    {
                        State = s.State == null ? RequestState.Completed : (RequestState) s.State,
                        CheckedFaces = s.CheckedFaces ?? 0,
                        TotalFaces = s.TotalFaces ?? 0,
                        TotalFoundFaces = s.TotalFoundFaces ?? 0,
                        Duration = TimeSpan.FromMilliseconds(s.Duration ?? 0)
                    }
                ).SingleOrDefault() ?? new RequestStatus {State = RequestState.Error};
        }

        private void updateRequest(FaceCacheDataContext context, Guid requestUid, string server, RequestStatus status)
        {
            // A SQL datetime parameter cannot hold values outside the SqlDateTime range, so the
            // time is clamped into it. Example: an unset LastCheckedFaceTime of DateTime.MinValue
            // is below SqlDateTime.MinValue and is sent as SqlDateTime.MinValue.Value.
            DateTime time = status.LastCheckedFaceTime < System.Data.SqlTypes.SqlDateTime.MinValue.Value
                ? System.Data.SqlTypes.SqlDateTime.MinValue.Value
                : status.LastCheckedFaceTime > System.Data.SqlTypes.SqlDateTime.MaxValue.Value
                ? System.Data.SqlTypes.SqlDateTime.MaxValue.Value
                : status.LastCheckedFaceTime;

            // State goes in as its int value and Duration as total milliseconds; getRequestStatus
            // casts the stored state back to RequestState.
            context.sp_fpUpdateRequest(requestUid, server, (int) status.State,
                status.TotalFoundFaces, status.CheckedFaces, status.TotalFaces, time, status.Duration.TotalMilliseconds);
        }
    }
}
