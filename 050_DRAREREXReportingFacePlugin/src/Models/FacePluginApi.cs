/*
 * Serves the face plugin's API by turning calls into work for the request dispatcher, the face
 * service proxies and the camera cache. Photos and frames all end in UploadPhoto, which stores the
 * bytes in the dispatcher under a fresh Guid that the photo getters look up. Cameras are gathered
 * from every face service in parallel and held in static fields, so all instances share the last
 * list and server set. Searches start with a checked date range. Their results, request lists,
 * bookmarks and categories then go through the dispatcher, and sort choices come from reflection
 * over criteria types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using DRAREREX.Intellect.Video;
using DRAREREX.Reporting.FacePlugin.Contract;
using DRAREREX.Reporting.FacePlugin.Dispatching;
using DRAREREX.Reporting.FacePlugin.Mapping;
using DRAREREX.Reporting.FacePlugin.Caching;
using DRAREREX.Reporting.FacePlugin.Models.Api;
using DRAREREX.Reporting.FacePlugin.Models.Helpers;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Utility;

using DRAREREX.Logging;
using Drarerex.FaceService.Contract;
using Drarerex.FaceService.Contract.Options;
using Drarerex.FaceService.Contract.RequestFilters;

using Resources = DRAREREX.Reporting.FacePlugin.Resources;

using Camera = DRAREREX.Reporting.FacePlugin.Models.Api.Camera;
using ProtocolRequest = DRAREREX.Reporting.FacePlugin.Models.Api.ProtocolRequest;
using Server = DRAREREX.Reporting.FacePlugin.Models.Api.Server;
using FaceSortOptions = DRAREREX.Reporting.FacePlugin.Contract.FaceSortOptions;
using FaceFilterOptions = DRAREREX.Reporting.FacePlugin.Contract.FaceFilterOptions;
using RequestSortOptions = DRAREREX.Reporting.FacePlugin.Contract.RequestSortOptions;
using SortOrder = DRAREREX.Reporting.FacePlugin.Models.Api.SortOrder;
using RequestPage = DRAREREX.Reporting.FacePlugin.Models.Api.RequestPage;
using FaceSortCriteria = DRAREREX.Reporting.FacePlugin.Contract.FaceSortCriteria;
using RequestSortCriteria = DRAREREX.Reporting.FacePlugin.Contract.RequestSortCriteria;
using RequestStatus = DRAREREX.Reporting.FacePlugin.Contract.RequestStatus;
using RequestState = DRAREREX.Reporting.FacePlugin.Contract.RequestState;

namespace DRAREREX.Reporting.FacePlugin.Models
{

    public class FacePluginApi : IFacePluginApi
    {
        /// <summary>
        /// Refresh asks the dispatcher for this many pages; when the caller's page size is 0,
        /// RefreshPageSize is used as the page size instead.
        /// </summary>
        const int RefreshPageCount = 20;
        const int RefreshPageSize = 10;

        /// <summary>
        /// Shared by all instances; null until the first GetCameras call, then replaced on each
        /// later call.
        /// </summary>
        private static CamerasList _camerasList = null;

        /// <summary>
        /// Names of the servers that answered the last GetCameras call; GetCameras replaces the
        /// list rather than editing it, and it stays empty before the first call.
        /// </summary>
        private static List<string> _availableServers = new List<string>();

        /// <summary>
        /// Провайдер прокси сервисов FaceService.
        /// </summary>
        private IFaceServiceProxyProvider _faceServices;

        /// <summary>
        /// Диспетчер запросов.
        /// </summary>
        private IRequestDispatcher _dispatcher;

        /// <summary>
        /// Кэш камер.
        /// </summary>
        private ICacheProvider _cacheProvider;

        public FacePluginApi(IFaceServiceProxyProvider faceServices, IRequestDispatcher dispatcher, ICacheProvider cacheProvider)
        {
            _faceServices = faceServices;
            _dispatcher = dispatcher;
            _cacheProvider = cacheProvider;
        }

        /// <summary>
        /// Reads the whole stream into memory and hands it to the dispatcher under a new Guid; the
        /// returned PhotoId is the key GetPhoto later looks up.
        /// </summary>
        public UploadInfo UploadPhoto(Stream file)
        {
            var id = Guid.NewGuid();
            _dispatcher.AddPhoto(new FacePhoto { Uid = id, Image = StreamHelper.ReadAllBytes(file) });
            var info = new UploadInfo { PhotoId = id };

            return info;
        }

        /// <summary>
        /// Expects a base64-encoded image; Convert.FromBase64String throws FormatException on
        /// malformed text. The image passes through FrameGrabber.FixProportion and is re-encoded as
        /// JPEG before storing, so what is stored is that JPEG encoding, not the caller's original
        /// data.
        /// </summary>
        public UploadInfo UploadFrame(string data)
        {
            using (var stream = new MemoryStream(Convert.FromBase64String(data)))
            {
                var image = FrameGrabber.FixProportion(Image.FromStream(stream));
                return UploadPhoto(image.ToStream(ImageFormat.Jpeg));
            }
        }

        /// <summary>
        /// The camera argument must parse as an integer, or Convert.ToInt32 throws FormatException.
        /// The UTC time reported back by GetFrame is not used, only the image. When no frame comes
        /// back, the call fails with InvalidOperationException carrying the localized
        /// CannotGetScreenshot message, and nothing is stored.
        /// </summary>
        public UploadInfo GrabAndUploadFrame(string host, string login, string password, string camera, DateTime timestamp)
        {
            DateTime? utcTime;
            var image = FrameGrabber.GetFrame(host, login, password, string.Empty, Convert.ToInt32(camera), timestamp, out utcTime);
            if (image == null)
                throw new InvalidOperationException(Resources.CannotGetScreenshot);

            return UploadPhoto(image.ToStream(ImageFormat.Jpeg));
        }

        /// <summary>
        /// Never returns null: a missing photo, or one stored without bytes, yields the NoPhoto
        /// resource image encoded as JPEG.
        /// </summary>
        public Stream GetPhoto(Guid photoId)
        {
            var photo = _dispatcher.GetPhoto(photoId);
            if (photo == null || photo.Image == null)
                return ((Image)Resources.NoPhoto).ToStream(ImageFormat.Jpeg);

            return new MemoryStream(photo.Image);
        }

        /// <summary>
        /// Lists one Server per face service proxy, using the proxy's name as both Id and Name;
        /// Address is left unset.
        /// </summary>
        public FaceServersList GetFaceServers()
        {
            return new FaceServersList { Servers = _faceServices.Services.Select(f => new Server { Id = f.Name, Name = f.Name }).ToArray() };
        }

        /// <summary>
        /// The cache is the static _camerasList, so a list gathered by any instance is reused and
        /// does not expire here.
        /// </summary>
        public CamerasList GetCamerasCache()
        {
            // Если данные есть в кэше, возвращаем их. Если нет, обновляем список камер.
            if (_camerasList != null)
                return _camerasList;

            return GetCameras();
        }

        /// <summary>
        /// Returns the list stored by the last GetCameras call, empty before the first one.
        /// </summary>
        public IEnumerable<string> AvailableServers
        {
            get
            {
                lock (_availableServers)
                    return _availableServers;
            }
        }

        /// <summary>
        /// Queries every face service on the thread pool and merges their source descriptors into
        /// one camera list. The result replaces the static camera list and server set and is also
        /// pushed into the cache provider. Cameras from a server that fails, or has not answered
        /// when the wait ends, are absent from that result.
        /// </summary>
        public CamerasList GetCameras()
        {
            var camList = new List<Camera>();
            var availableServers = new List<string>();

            var services = _faceServices.Services.ToList();
            int counter = services.Count;
            // The counter starts at the number of services and is decremented under the camList
            // lock after a server's cameras are added; the event is set when it reaches zero. With
            // no services, nothing is queued and the wait runs to its timeout.
            var completed = new ManualResetEvent(false);

            Action<object> process = state =>
                {
                    var server = (IFaceServiceProxy)state;
                    // Starts empty, so a failing call only logs and adds nothing.
                    var sources = new SourceDescriptor[0];
                    try
                    {
                        sources = server.GetSourceDescriptors();
                        Log.Debug("{0}.GetSourceDescriptors() return:\r\n{1}", server.Name, String.Join("\r\n", sources.Select(d => string.Format("Uid:{0}, Name:{1}; ConnectionString:{2}", d.Uid, d.Name, d.ConnectionString)).ToArray()));
                        lock (camList)
                        {
                            // A descriptor whose Uid already appears as a camera Id is skipped, so
                            // a camera reported by several servers is kept once, tagged with the
                            // server that answered first. The camera's Server carries only a name.
                            camList.AddRange(sources.Where(desc => !camList.Any(cam => desc.Uid.ToString() == cam.Id)).Select(d => new Camera { Id = d.Uid.ToString(), Name = d.Name, ConnectionString = d.ConnectionString, Server = new Server { Name = server.Name } }));
                            if (!availableServers.Contains(server.Name))
                                availableServers.Add(server.Name);

                            // Only a successful call counts down; an exception skips this step, so
                            // the wait then ends at the timeout rather than by the event.
                            if (--counter == 0)
                                completed.Set();
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "GetSourceDescriptors() for server {0}- failed", server.Name);
                    }
                };

            services.ForEach(s => ThreadPool.QueueUserWorkItem(process.Invoke, s));
            // WaitOne returns after at most 5000 ms even if some servers have not answered; the
            // lists below are taken as they stand at that moment.
            completed.WaitOne(5000);

            _camerasList = new CamerasList { Cameras = camList.ToArray() };
            _availableServers = new List<string>(availableServers);
            _cacheProvider.AddCameras(_camerasList.Cameras);

            return _camerasList;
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
        /// Offers each public static field of SortOrder, with the field's value as Name and its
        /// display name as LocalizedName.
        /// </summary>
        public LocalizedConstParam[] GetSortOrders()
        {
            return typeof(SortOrder).GetFields(BindingFlags.Public | BindingFlags.Static).Select(pi => new LocalizedConstParam { Name = pi.GetValue(null).ToString(), LocalizedName = pi.getDisplayName() }).ToArray();
        }

        /// <summary>
        /// Only the Warning category is offered as a filter criterion, typed as Category.
        /// </summary>
        public FilterCriteriaList GetFilterCriteria()
        {
            var crit = new FilterCriteriaList
            {
                Criteria = new[]
                {
                    new TypedLocalizedConstParam
                    {
                        Name = FaceFilterCriteriaCategory.Warning.ToString(),
                        LocalizedName = Resources.WarningCategory,
                        Type = "Category"
                    },
                }
            };

            return crit;
        }

        /// <summary>
        /// Both bounds are checked before anything is created, so an out-of-range date throws
        /// ArgumentOutOfRangeException and nothing reaches the dispatcher; config must not be null.
        /// The new request gets a fresh Guid, the current time in UTC and an InProgress status. The
        /// same object handed to the dispatcher is returned.
        /// </summary>
        public RequestInfo StartProtocolSearch(ProtocolRequest config, string author)
        {
            verifyInRange(config.From, "config.From");
            verifyInRange(config.To, "config.To");

            var requestInfo = new RequestInfo
            {
                Uid = Guid.NewGuid(),
                Author = author,
                StartTime = Clock.Now.ToUniversalTime(),
                Status = new RequestStatus { State = RequestState.InProgress },
                Request = config
            };

            _dispatcher.Create(requestInfo);

            return requestInfo;
        }

        public void CancelProtocolSearch(Guid searchId)
        {
            _dispatcher.Cancel(searchId);
        }

        /// <summary>
        /// Throws a plain Exception naming the id when the dispatcher has no such request.
        /// </summary>
        public RequestInfo GetProtocolSearchRequest(Guid searchId)
        {
            var req = _dispatcher.GetRequest(searchId);

            if (req != null)
                return req;

            throw new Exception("request not found " + searchId);
        }

        /// <summary>
        /// Time is the default passed for the sort criteria string, and the filter string pair is
        /// mapped to face filters. When clearCache is true, the dispatcher's Clear is called for
        /// this search with the same sort and filter options before the page is read.
        /// </summary>
        public FacePage GetProtocolSearchResult(Guid searchId, int pageIndex, int pageSize, SortOrder dateSortOrder, SortOrder sortOrder, string sortCriteria, string filterCriteria, string filterValue, bool clearCache)
        {
            var sortOptions = new FaceSortOptions
            {
                DateOrder = dateSortOrder,
                FaceOrder = sortOrder,
                Criteria = sortCriteria.EnumParseOrDefault(FaceSortCriteria.Time)
            };

            var filterOptions = new FaceFilterOptions
            {    // из строки пытаемся получить значение enum 
                Filters = Mapper.GetFaceFilterCriteria(filterCriteria, filterValue)
            };

            if (clearCache)
                _dispatcher.Clear(searchId, sortOptions, filterOptions);

            var facePage = _dispatcher.GetFaces(searchId, pageIndex, pageSize, sortOptions, filterOptions);

            return facePage;
        }

        /// <summary>
        /// Same fallback as GetPhoto: the face id is looked up among the dispatcher's photos, and
        /// the NoPhoto image is returned when none is found or it has no bytes.
        /// </summary>
        public Stream GetFacePhoto(Guid faceId)
        {
            var photo = _dispatcher.GetPhoto(faceId);

            if (photo != null && photo.Image != null)
                return new MemoryStream(photo.Image);

            return ((Image)Resources.NoPhoto).ToStream(ImageFormat.Jpeg);
        }

        /// <summary>
        /// Category changes go to the dispatcher as they are, with no checks here.
        /// </summary>
        public void SetCategory(string server, Guid faceId, Guid categoryId)
        {
            _dispatcher.SetCategory(server, faceId, categoryId);
        }

        public void RemoveCategory(string server, Guid faceId, Guid categoryId)
        {
            _dispatcher.RemoveCategory(server, faceId, categoryId);
        }

        public RequestSortCriteriaList GetRequestSortCriterias()
        {
            return Mapper.GetRequestSort();
        }

        /// <summary>
        /// ResourceManager.GetString returns null for a missing key, so a criterion without a
        /// resource entry comes back with a null LocalizedName.
        /// </summary>
        public RequestFilterCriteriaList GetRequestFilterCriterias()
        {
            // Every request filter criterion with its localized name, looked up under the key
            // "RerquestFilterCriteria_" + name, as the resources spell it.
            return new RequestFilterCriteriaList
            {
                Criteria = Enum.GetNames(typeof(RequestFilterCriteria))
                    .Select(n => new LocalizedConstParam { Name = n, LocalizedName = Resources.ResourceManager.GetString("RerquestFilterCriteria_" + n) })
                    .ToArray()
            };
        }

        /// <summary>
        /// Builds request filters from the arguments and, depending on options, clears or refreshes
        /// the dispatcher's request list. It then always reads the requested page with the same
        /// sort and filter options; StartTime is the default passed for the sort criteria string.
        /// </summary>
        public RequestPage GetRequests(int pageIndex, int pageSize, SortOrder sortOrder, string sortCriteria, string searchText, DateTime? from, DateTime? to, GetRequestOptions options)
        {
            var sortOptions = new RequestSortOptions
            {
                Order = sortOrder,
                Criteria = sortCriteria.EnumParseOrDefault(RequestSortCriteria.StartTime)
            };
            var filters = new List<RequestFilter>();
            // Null or empty text adds no bookmark filter.
            if (!string.IsNullOrEmpty(searchText)) filters.Add(new BookmarkRequestFilter { SearchText = searchText });
            // A period filter is added when at least one bound is given. Each bound is
            // range-checked before its UTC conversion, and a missing bound is replaced by Mapper's
            // minimum or maximum. Example: a set from and a null to give From = from in UTC and To
            // = Mapper.MaxDateTime.
            if (from.HasValue || to.HasValue)
            {
                verifyInRange(from, "from");
                verifyInRange(to, "to");
                filters.Add(
                    new PeriodRequestFilter
                    {
                        From = from.HasValue ? from.Value.ToUniversalTime() : Mapper.MinDateTime,
                        To = to.HasValue ? to.Value.ToUniversalTime() : Mapper.MaxDateTime
                    });
            }

            // With no filters, the dispatcher receives null rather than an empty filter set.
            var filterOptions = filters.Count > 0 ? new RequestFilterOptions() { Filters = filters.ToArray() } : null;
            // Any other option value skips both steps and goes straight to the read below.
            switch (options)
            {
                case GetRequestOptions.Clear:
                    _dispatcher.Clear(sortOptions, filterOptions);
                    break;

                case GetRequestOptions.Refresh:
                    // Example: pageSize 0 refreshes 20 pages of 10; pageSize 25 refreshes 20 pages
                    // of 25.
                    _dispatcher.RefreshRequests(sortOptions, filterOptions, RefreshPageCount, (pageSize == 0) ? RefreshPageSize : pageSize);
                    break;
            }
            return _dispatcher.GetRequests(pageIndex, pageSize, sortOptions, filterOptions);

        }

        public void SetBookmark(Guid requestId, string[] tags, string comment)
        {
            _dispatcher.SetBookmark(requestId, tags, comment);
        }

        public void DeleteBookmark(Guid requestId)
        {
            _dispatcher.DeleteBookmark(requestId);

        }

        public void DeleteRequests(Guid[] requestIds)
        {
            _dispatcher.Delete(requestIds);
        }

        /// <summary>
        /// Null passes. A value is valid between Mapper.MinDateTime and Mapper.MaxDateTime with
        /// both ends included; otherwise an ArgumentOutOfRangeException names the parameter.
        /// </summary>
        static void verifyInRange(DateTime? d, string paramName)
        {
            if (d.HasValue)
            {
                if ((d.Value < Mapper.MinDateTime) || (d.Value > Mapper.MaxDateTime))
                    throw new ArgumentOutOfRangeException(paramName, string.Format("Should be in range {0}..{1}",
                        Mapper.MinDateTime, Mapper.MaxDateTime));
            }
        }

        /// <summary>
        /// Lists the public static fields of the given criteria type, dropping those marked
        /// Browsable(false). A field with no Browsable attribute is shown, and only the first such
        /// attribute is checked. Name is the field's value as a string and LocalizedName its
        /// display name.
        /// </summary>
        static SortCriteriaList getSortCriteriaList(Type sortCriteriaType)
        {
            Func<FieldInfo, bool> isBrowsable = field =>
                {
                    var attr = field.GetCustomAttributes(typeof (BrowsableAttribute), true);
                    return ((attr.Length == 0) || attr[0].Equals(BrowsableAttribute.Yes));
                };
            var criteriaList = new SortCriteriaList
            {
                SortCriteria =

                    sortCriteriaType.GetFields(BindingFlags.Public | BindingFlags.Static).
                    Where(isBrowsable).
                    Select(pi => new LocalizedConstParam { Name = pi.GetValue(null).ToString(), LocalizedName = pi.getDisplayName() }).ToArray()
            };

            return criteriaList;
        }
    }
}
