/*
 * Implements IFacePluginApi entirely in memory, returning fixed servers, cameras, criteria lists
 * and face pages instead of contacting a recognition server. Uploaded and grabbed photos go into a
 * static byte cache keyed by a new GUID, which GetPhoto later reads back. StartProtocolSearch
 * records requests in a per-instance history, newest first. GetProtocolSearchRequest,
 * CancelProtocolSearch, GetProtocolSearchResult and GetRequests all look requests up in that
 * history, so a search must be started on the same instance before it can be queried. Bookmark,
 * deletion, category and status operations throw NotSupportedException.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DRAREREX.Reporting.FacePlugin.Contract;
using DRAREREX.Reporting.FacePlugin.Models.Api;
using DRAREREX.Reporting.FacePlugin.Models.Helpers;
using DRAREREX.Reporting.Utility;
using System.ComponentModel;
using DRAREREX.Reporting.Plugin;
using System.Drawing.Imaging;

namespace DRAREREX.Reporting.FacePlugin.Models
{
    public class FacePluginMockApi : IFacePluginApi
    {
        /// <summary>
        /// Per-instance list kept newest first by StartProtocolSearch inserting at index 0; the
        /// lookup and paging methods read it and nothing in this class removes entries.
        /// </summary>
        private List<RequestInfo> _requestHistory = new List<RequestInfo>(); 

        /// <summary>
        /// Reads the whole stream into a byte array and stores it under a fresh GUID, so every call
        /// creates a new cache entry, even for identical content.
        /// </summary>
        public UploadInfo UploadPhoto(Stream file)
        { 
            var guid = Guid.NewGuid();
            _fileCache[guid] = StreamHelper.ReadAllBytes(file);
            return new UploadInfo { PhotoId = guid };
        }

        /// <summary>
        /// Static, so photos uploaded through one instance can be read through any other instance
        /// for the life of the process; entries are never evicted.
        /// </summary>
        private static Dictionary<Guid, byte[]> _fileCache = new Dictionary<Guid, byte[]>();

       /// <summary>
       /// All connection and timestamp arguments are ignored, and the call goes straight to
       /// UploadFrame.
       /// </summary>
       public UploadInfo GrabAndUploadFrame(string host, string login, string password, string camera, DateTime timestamp)
        {
            return UploadFrame(string.Empty);
        }

        /// <summary>
        /// The data argument is ignored: the bundled test image is encoded as JPEG and cached under
        /// a new GUID, so every frame has the same bytes but its own id.
        /// </summary>
        public UploadInfo UploadFrame(string data)
        {
            var guid = Guid.NewGuid();
            _fileCache[guid] = StreamHelper.ReadAllBytes(Resources.test.ToStream(ImageFormat.Jpeg));
            return new UploadInfo { PhotoId = guid};
        }

        /// <summary>
        /// Unknown ids do not throw; they fall back to a freshly encoded JPEG of the test image,
        /// which is what face PhotoIds from GetProtocolSearchResult get, since they are never
        /// cached.
        /// </summary>
        public Stream GetPhoto(Guid photoId)
        {
            byte[] bytes;
            if (_fileCache.TryGetValue(photoId, out bytes))
            {
                return new MemoryStream(bytes);
            }
            return Resources.test.ToStream(ImageFormat.Jpeg);
        }

        /// <summary>
        /// Builds a new two-server list on every call, with each server's Id equal to its Name.
        /// </summary>
        public FaceServersList GetFaceServers()
        {
            var list = new FaceServersList
                           {
                               Servers = new[]
                                             {
                                                 new Server { Id = "Recognition server 1", Name = "Recognition server 1" },
                                                 new Server { Id = "Сервер распознавания 2", Name = "Сервер распознавания 2" }
                                             }
                           };

            return list;
        }


        /// <summary>
        /// Calls GetFaceServers on each read and projects each server's Address.
        /// </summary>
        public IEnumerable<string> AvailableServers { get { return GetFaceServers().Servers.Select(s=>s.Address);} }
        
        /// <summary>
        /// Each ConnectionString is "server id:camera id", matching the ids GetFaceServers returns,
        /// for example "Recognition server 1:camera1".
        /// </summary>
        public CamerasList GetCameras()
        {
            var list = new CamerasList
                           {
                               Cameras = new[]
                                             {
                                                 new Camera { Id = "camera1", Name = "camera1", ConnectionString="Recognition server 1:camera1", Server = new Server { Id = "Recognition server 1", Name = "Recognition server 1" } },
                                                 new Camera { Id = "Камера 2", Name = "Камера 2", ConnectionString="Сервер распознавания 2:Камера 2", Server = new Server { Id = "Сервер распознавания 2", Name = "Сервер распознавания 2" } },
                                             }
                           };
            return list;
        }

        public SortCriteriaList GetFaceSortCriteria()
        {
            return getSortCriteriaList(typeof(FaceSortCriteria));
        }

        public SortCriteriaList GetRequestSortCriteria()
        {
            return getSortCriteriaList(typeof(RequestSortCriteria));
        }

	    /// <summary>
	    /// Reflects over the public static fields of the given type, which for an enum are its
	    /// members. A field is kept when it has no Browsable attribute or its first Browsable
	    /// attribute equals Browsable(true), so a member marked Browsable(false) is left out. Name
	    /// is the field's value as a string, and LocalizedName comes from the getDisplayName
	    /// extension.
	    /// </summary>
	    private static SortCriteriaList getSortCriteriaList(Type sortCriteriaType)
	    {
		    Func<FieldInfo, bool> browsableAttributeSelector = field =>
		                                                   {
		                                                       var attributes = field.GetCustomAttributes(typeof (BrowsableAttribute), true);
		                                                       return attributes.Length == 0 ||              // В классе перечисления нет атрибутов
		                                                              attributes[0].Equals(BrowsableAttribute.Yes); // В классе перечисления есть атрибут Browsable & Browsable == YES
		                                                   };
		    var list = new SortCriteriaList
		                   {
		                       SortCriteria = sortCriteriaType.GetFields(BindingFlags.Static | BindingFlags.Public)
		                           .Where(browsableAttributeSelector).Select(
		                               pi => new LocalizedConstParam { Name = pi.GetValue(null).ToString(), LocalizedName = pi.getDisplayName() })
		                           .ToArray()
		                   };
		    return list;
	    }

        /// <summary>
        /// Same projection as getSortCriteriaList, but without the Browsable filter, so every
        /// public static field of SortOrder is listed.
        /// </summary>
        public LocalizedConstParam[] GetSortOrders()
        {
            return typeof(SortOrder).GetFields(BindingFlags.Static | BindingFlags.Public).Select(
                pi => new LocalizedConstParam { Name = pi.GetValue(null).ToString(), LocalizedName = pi.getDisplayName() })
                .ToArray();
        }

        /// <summary>
        /// Only one criterion is offered: the Warning category, tagged with Type "Category".
        /// </summary>
        public FilterCriteriaList GetFilterCriteria()
        {
            var list = new FilterCriteriaList
                           {
                               Criteria = new[]
                                              {
                                                  new TypedLocalizedConstParam { Name = FaceFilterCriteriaCategory.Warning.ToString(), LocalizedName = Resources.WarningCategory , Type = "Category"}
                                              }
                           };

            return list;
       }

        /// <summary>
        /// StartTime comes from Clock.Now, but Duration takes the current wall-clock minute as a
        /// number of minutes, so a call at 14:37 gives 37 minutes and durations range from 0 to 59.
        /// The bookmark comment and tags are random GUID strings.
        /// </summary>
        public RequestInfo StartProtocolSearch(ProtocolRequest config, string author)
        {
            var request = new RequestInfo
                              {
                                  Uid = Guid.NewGuid(),
                                  Author = author,
                                  StartTime = Clock.Now,
                                  Duration = TimeSpan.FromMinutes(DateTime.Now.Minute),
                                  Bookmark = new Bookmark { Comment = Guid.NewGuid().ToString(), Tags = getRandomTags() },
                                  Request = config
                              };

            // Inserting at the front keeps the history newest first, which is the order
            // GetRequests falls back to when no sort case applies.
            _requestHistory.Insert(0, request);

            return request;
        }

        /// <summary>
        /// Only checks that the id exists and throws if it does not; the request stays in the
        /// history and nothing is marked cancelled.
        /// </summary>
        public void CancelProtocolSearch(Guid searchId)
        {
            if (!_requestHistory.Any(r => r.Uid == searchId))
            {
                throw new Exception("cancel protocol request failed: the request not found " + searchId);
            }
        }

        public RequestInfo GetProtocolSearchRequest(Guid searchId)
        {
            // SingleOrDefault throws InvalidOperationException if two entries share the id. A hit
            // returns a new RequestInfo with only Uid and Request copied, so Author, times and
            // Bookmark are left at their defaults.
            var request = _requestHistory.Where(r => r.Uid == searchId).SingleOrDefault();
            if (request != null)
            {
                return new RequestInfo { Uid = request.Uid, Request = request.Request };
            }
            throw new Exception("request not found " + searchId);

        }

        public RequestStatus GetRequestStatus(Guid requestId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only the search id is used, to check that the request exists. Paging, sorting, filtering
        /// and clearCache are ignored, and every call returns the same three faces dated 5, 6 and 7
        /// minutes before now, with new GUIDs for Uid and PhotoId each time.
        /// </summary>
        public FacePage GetProtocolSearchResult(Guid searchId, int pageIndex, int pageSize, SortOrder dateSortOrder, SortOrder sortOrder, string sortCriteria, string filterCriteria, string filterValue, bool clearCache)
        {
            var request = _requestHistory.Where(r => r.Uid == searchId).SingleOrDefault();
            if (request == null) throw new Exception("request not found " + searchId);

            var page = new FacePage
               {
                   PageIndex = pageIndex,
                   IsPageComplete = true,
                   Faces = new[]
                               {
                                   new Face {
                                       PhotoId = Guid.NewGuid(),
                                       Time = DateTime.Now.AddMinutes(-5),
                                       Uid =Guid.NewGuid(),
                                       Camera = "camera1",
                                       Similarity = 0.5,
                                       CategoryIds = null
                                   },
                                   new Face {
                                       PhotoId = Guid.NewGuid(),
                                       Time = DateTime.Now.AddMinutes(-6),
                                       Uid = Guid.NewGuid(),
                                       Camera = "Камера 2",
                                       Similarity = 0.4,
                                       CategoryIds = null
                                   },
                                   new Face {
                                       PhotoId = Guid.NewGuid(),
                                       Time = DateTime.Now.AddMinutes(-7),
                                       Uid = Guid.NewGuid(),
                                       Camera = "camera1",
                                       Similarity = 0.99,
                                       CategoryIds = null
                                   }
                               }
               };
            return page;
        }

        /// <summary>
        /// Returns the same three-byte stream for any face id.
        /// </summary>
        public Stream GetFacePhoto(Guid faceId)
        {
            var memoryStream = new MemoryStream(new byte[]{1,2,3});
            return memoryStream;
        }

        /// <summary>
        /// A fixed list whose Name values are written as literal strings rather than taken from
        /// RequestSortCriteria by reflection.
        /// </summary>
        public RequestSortCriteriaList GetRequestSortCriterias()
        {
            var list = new RequestSortCriteriaList
                           {
                               Criteria = new[]
                                              {
                                                  new LocalizedConstParam {Name = "Nothing", LocalizedName = "нет"},
                                                  new LocalizedConstParam {Name = "StartTime", LocalizedName = "по времени"},
                                                  new LocalizedConstParam {Name = "Duration", LocalizedName = "по продолжительности"},
                                                  new LocalizedConstParam {Name = "Tag", LocalizedName = "по тагу"},
                                                  new LocalizedConstParam {Name = "Comment", LocalizedName = "по комменту"}
                                              }
                           };
            return list;
        }

        public RequestFilterCriteriaList GetRequestFilterCriterias()
        {
            var list = new RequestFilterCriteriaList
            {
                Criteria = new[]
                                              {
                                                  new LocalizedConstParam {Name = "Tag", LocalizedName = "по тагу"},
                                                  new LocalizedConstParam {Name = "Comment", LocalizedName = "по комменту"}
                                              }
            };
            return list;
        }

        /// <summary>
        /// Three independent GUID strings, so tags differ on every request.
        /// </summary>
        private string[] getRandomTags()
        {
            return new[]{Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), Guid.NewGuid().ToString()};
        }

        /// <summary>
        /// searchText, from, to and options are ignored; only sorting and paging are applied to the
        /// history.
        /// </summary>
        public RequestPage GetRequests(int pageIndex, int pageSize, SortOrder sortOrder, string sortCriteria, string searchText, DateTime? from, DateTime? to, GetRequestOptions options)
        {
            var page = new RequestPage ();

            IEnumerable<RequestInfo> list = _requestHistory;

            // The sortCriteria string is parsed to RequestSortCriteria through EnumParseOrDefault,
            // with StartTime passed as the default.
            switch (sortCriteria.EnumParseOrDefault(RequestSortCriteria.StartTime))
            {
                case RequestSortCriteria.StartTime:
                    list = sortOrder == SortOrder.Ascending ? list.OrderBy(r => r.StartTime).ToList() : list.OrderByDescending(r => r.StartTime).ToList();                    
                    break;
                // The Author case orders by Duration, not by Author.
                case RequestSortCriteria.Author:
                    list = sortOrder == SortOrder.Ascending ? list.OrderBy(r => r.Duration).ToList() : list.OrderByDescending(r => r.Duration).ToList();        
                    break;
                // Any criterion without a case here keeps the history's newest-first order.
                case RequestSortCriteria.Comment:
                    list = sortOrder == SortOrder.Ascending ? list.OrderBy(r => r.Bookmark.Comment).ToList() : list.OrderByDescending(r => r.Bookmark.Comment).ToList();        
                    break;
            }
            
            page.PageIndex = pageIndex;
            page.IsPageComplete = true;
            // A pageSize of 0 marks caching as complete and yields an empty Requests array.
            page.IsCachingComplete = pageSize == 0;
            // The page is a window of pageSize items starting at pageSize * pageIndex, so
            // pageIndex 2 with pageSize 10 returns items 20 to 29. Indexes past the end give an
            // empty array.
            page.Requests = list.Skip(pageSize * pageIndex).Take(pageSize).ToArray();
            // TotalCount is the full history size, not the page length.
            page.TotalCount = list.Count();

            return page;
        }

        /// <summary>
        /// Bookmarks, request deletion and face categories cannot be changed here; these methods
        /// always throw NotSupportedException.
        /// </summary>
        public void SetBookmark(Guid requestId, string[] tags, string comment)
        {
            throw new NotSupportedException();
        }

        public void DeleteBookmark(Guid requestId)
        {
            throw new NotSupportedException();
        }

        public void DeleteRequests(Guid[] requestIds)
        {
            throw new NotSupportedException();
        }

        #region Categories
        public void SetCategory(string server, Guid faceId, Guid categoryId)
        {
            throw new NotSupportedException();
        }

        public void RemoveCategory(string server, Guid faceId, Guid categoryId)
        {
            throw new NotSupportedException();
        }
        #endregion

        /// <summary>
        /// Builds a new list through GetCameras, so the result is identical to GetCameras and no
        /// cache is kept.
        /// </summary>
        public CamerasList GetCamerasCache()
        {
            return GetCameras();
        }
    }    
}
