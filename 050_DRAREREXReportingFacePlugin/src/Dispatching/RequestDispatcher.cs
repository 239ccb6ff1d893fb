/*
 * Coordinates face-search requests across several face-service proxies and a local cache, and
 * fills the cache in the background on thread-pool workers. Reads are served from the cache first.
 * When a cached page is incomplete, one HistoryTask (request list) or RequestTask (faces of one
 * request) is queued per service, keyed by service name, sort and filter, so a second call does
 * not start a duplicate worker. Each worker pulls pages from its service into the cache until it
 * passes its page bound, runs out of data or is cancelled. Two locks guard the two task
 * collections: _historyLocker for _historyQueue and _requestLocker for _requestQueue. The clearing
 * methods cancel matching tasks, wait on each task's Done handle outside the lock, then clear the
 * cache; provider changes and server disconnects route into that same clearing.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using DRAREREX.Reporting.FacePlugin.Caching;
using DRAREREX.Reporting.FacePlugin.Contract;
using DRAREREX.Reporting.FacePlugin.Contract.Exceptions;
using DRAREREX.Reporting.FacePlugin.Models.Api;
using DRAREREX.Utility;
using DRAREREX.Logging;
using Drarerex.FaceService.Contract.Options;
using Face = DRAREREX.Reporting.FacePlugin.Models.Api.Face;
using RequestState = DRAREREX.Reporting.FacePlugin.Contract.RequestState;
using RequestStatus = DRAREREX.Reporting.FacePlugin.Contract.RequestStatus;
using Drarerex.FaceService.Contract.FaceExceptions;
using FaceSortOptions = DRAREREX.Reporting.FacePlugin.Contract.FaceSortOptions;
using FaceFilterOptions = DRAREREX.Reporting.FacePlugin.Contract.FaceFilterOptions;
using RequestSortOptions = DRAREREX.Reporting.FacePlugin.Contract.RequestSortOptions;

namespace DRAREREX.Reporting.FacePlugin.Dispatching
{
    public class RequestDispatcher : IRequestDispatcher
    {
        /// <summary>
        /// Maps a request Guid to the face-fetching tasks now running for it, one per service, sort
        /// and filter. GetFaces adds the entry, and performRequest removes it when its last task
        /// ends. Only touch it under _requestLocker.
        /// </summary>
        private readonly Dictionary<Guid, List<RequestTask>> _requestQueue = new Dictionary<Guid, List<RequestTask>>();
        /// <summary>
        /// History (request-list) workers now running, one per service, sort and filter.
        /// performHistoryRequest removes a task itself on its last page. Only touch it under
        /// _historyLocker.
        /// </summary>
        private readonly List<HistoryTask> _historyQueue = new List<HistoryTask>();
        /// <summary>
        /// performRequest gives up after more than this many consecutive status polls that compare
        /// equal to the previous one; each such poll is followed by a 1000 timeout.
        /// </summary>
        private const int MAX_ITERATIONS = 30;
        private readonly object _requestLocker = new object(),
            _historyLocker = new object();
        private readonly IFaceServiceProxyProvider _faceServicesProvider;
        private readonly ICacheProvider _cache;
        private readonly IPhotoDispatcher _photoDispatcher;

        /// <summary>
        /// The handler is called once with an empty old list so it subscribes to the current
        /// servers' events. Because the old list is empty it never reaches clear, which matters
        /// since _cache is assigned only afterwards.
        /// </summary>
        public RequestDispatcher(IFaceServiceProxyProvider faceServices, ICacheProvider cache, IPhotoDispatcher photoDispatcher)
        {
            _faceServicesProvider = Guard.ArgumentNotNull(faceServices, "faceServices");
            faceServicesProviderChanged(_faceServicesProvider, new FaceServiceProxyProviderChandedEventArgs(new IFaceServiceProxy[0], _faceServicesProvider.Services));
            _faceServicesProvider.Changed += faceServicesProviderChanged;

            _cache = Guard.ArgumentNotNull(cache, "cache");
            _photoDispatcher = Guard.ArgumentNotNull(photoDispatcher, "photoDispatcher");

            // Default block size used by GetFaces to round the page bound up, and by
            // performRequest to extend it.
            PageCountInNavigator = 10;
        }

        public int PageCountInNavigator { get; set; }

        #region IRequestDispatcher Members

        /// <summary>
        /// Counts only face-fetching tasks across all requests; history tasks are not included.
        /// </summary>
        public int RunningQueueCount()
        {
            lock (_requestLocker)
            {
                var count = _requestQueue.SelectMany(k => k.Value).Count();
                return count;
            }
        }

        /// <summary>
        /// The photo must already be known to the photo dispatcher, or the guard throws before
        /// anything is cached or sent. The request is then created on each selected service in
        /// turn. If any creation fails, the services that already succeeded are told to cancel
        /// before the exception propagates.
        /// </summary>
        public void Create(RequestInfo requestInfo)
        {
            ProtocolRequest request = requestInfo.Request;
            FacePhoto photo = GetPhoto(request.PhotoId);
            Guard.ArgumentNotNull(photo, "photo");
            _cache.Create(requestInfo);

            // createdList records the services that succeeded, so a rollback cancels only those;
            // currentServer names the failing one in the log.
            var createdList = new List<string>();
            string currentServer = string.Empty;
            try
            {
                // Only services whose Name appears in request.Servers take part; server names that
                // the provider does not know are skipped without error.
                foreach (var service in _faceServicesProvider.Services.Where(s => request.Servers.Contains(s.Name)))
                {
                    currentServer = service.Name;
                    service.Create(requestInfo, photo);
                    createdList.Add(service.Name);
                }
            }
            catch (WCFServiceNotAvailableException)
            {
                // An unavailable service is rolled back and rethrown unchanged, without logging.
                cancelRequestOnCreatedServices(requestInfo.Uid, createdList);
                throw;
            }
            catch (FaultException<RequestFault> ex)
            {
                // A RequestFault from a service is reported to callers as FaceNotFoundException;
                // this catch must stay ahead of the general Exception catch to be reached.
                Log.Error(ex, "Create protocol request failed at {0}.", currentServer);
                cancelRequestOnCreatedServices(requestInfo.Uid, createdList);
                throw new FaceNotFoundException(Resources.FaceNotFoundOnPhotoError, ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Create protocol request failed at {0}.", currentServer);
                cancelRequestOnCreatedServices(requestInfo.Uid, createdList);
                throw;
            }
        }

        /// <summary>
        /// Runs synchronously on the caller's thread. Each Cancel has its own try, so one failing
        /// service does not stop the others from being cancelled.
        /// </summary>
        private void cancelRequestOnCreatedServices(Guid requestID, List<string> createdList)
        {
            foreach (var service in _faceServicesProvider.Services.Where(s => createdList.Contains(s.Name)))
            {
                try
                {
                    service.Cancel(requestID);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, @"Cancel(""{0}"") for service ""{1}"" - failed", requestID, service.Name);
                }
            }
        }

        /// <summary>
        /// The cached request supplies the list of servers to cancel on. Each cancel runs as its
        /// own thread-pool item, so the method returns before any service has actually cancelled.
        /// </summary>
        public void Cancel(Guid requestId)
        {
            RequestInfo request = _cache.GetRequest(requestId);
            if (request == null || request.Request == null)
            {
                Log.Warn("Ingores cancel request {0} because request wasn't found in cache.", requestId);
                return;
            }

            foreach (var service in _faceServicesProvider.Services.Where(s => request.Request.Servers.Contains(s.Name)))
            {
                // Service and id travel to the work item as its state object;
                // performRequestCancelling logs any failure there.
                var p = new KeyValuePair<IFaceServiceProxy, Guid>(service, requestId);
                ThreadPool.QueueUserWorkItem(
                    state =>
                        {
                            var pair = (KeyValuePair<IFaceServiceProxy, Guid>) state;
                            performRequestCancelling(pair.Key, pair.Value);
                        }, p);
            }
        }

        public RequestInfo GetRequest(Guid request)
        {
            return _cache.GetRequest(request);
        }

        /// <summary>
        /// Stops history workers for the named servers, then clears their cache. Face-fetching
        /// RequestTasks are not touched.
        /// </summary>
        public void clear(string[] servers)
        {
            IEnumerable<HistoryTask> historyTasks;
            lock (_historyLocker)
            {
                // ToArray fixes the selection while the lock is held, so the later wait sees
                // exactly the tasks that were cancelled.
                historyTasks = _historyQueue.Where(t => servers.Contains(t.Service.Name)).ToArray();

                foreach (var task in historyTasks)
                    task.Cancel();
            }

            // The wait must happen outside _historyLocker. Each worker takes that lock before it
            // can break out and set Done, so waiting while holding it would deadlock.
            if (historyTasks != null && historyTasks.Any())
                WaitHandle.WaitAll(historyTasks.Select(t => t.Done).ToArray());

            lock (_historyLocker)
                _cache.Clear(servers);

            Log.Debug("Cache for \"{0}\" cleaned", string.Join(",", servers));
        }

        /// <summary>
        /// Same cancel, wait, then clear sequence as clear(servers), but it selects history tasks
        /// of every server with this sort and filter.
        /// </summary>
        public void Clear(RequestSortOptions sort, RequestFilterOptions filter)
        {
            IEnumerable<HistoryTask> historyTasks;
            lock (_historyLocker)
            {
                historyTasks = _historyQueue.Where(t => t.Sort == sort && t.Filter == filter).ToArray();

                foreach (var task in historyTasks)
                    task.Cancel();
            }

            if (historyTasks != null && historyTasks.Any())
                WaitHandle.WaitAll(historyTasks.Select(t => t.Done).ToArray());

            lock (_historyLocker)
                _cache.Clear(sort, filter);
        }

        /// <summary>
        /// A size-0 query for page 0 is used only to read TotalCount. If the cache already holds
        /// any requests, new tasks use a page size of 50 instead of pageSize. Tasks that already
        /// exist keep their own PageSize.
        /// </summary>
        public void RefreshRequests(RequestSortOptions sort, RequestFilterOptions filter, int pageCount, int pageSize)
        {
            var responsePage = _cache.GetRequests(0, 0, sort, filter);
            if (responsePage != null && responsePage.TotalCount > 0) 
            {
                pageSize = 50;
            }

            foreach (var service in _faceServicesProvider.Services)
            {
                HistoryTask task;
                lock (_historyLocker)
                {
                    // An existing worker is not duplicated. Its bound only ever grows: for
                    // example, MaxPageIndex 20 with pageCount 5 stays 20. Setting Refresh makes
                    // the worker restart at page 0 on its next check.
                    task = _historyQueue.FirstOrDefault(t => t.Service.Name == service.Name && t.Sort == sort && t.Filter == filter);
                    if (task != null)
                    {
                        if (task.MaxPageIndex < pageCount)
                            task.MaxPageIndex = pageCount;
                        task.Refresh.Set();
                        continue;
                    }
                    task = new HistoryTask
                    {
                        Service = service,
                        Sort = sort,
                        Filter = filter,
                        PageIndex = 0,
                        MaxPageIndex = pageCount,
                        PageSize = pageSize
                    };
                    _historyQueue.Add(task);
                }
                Guard.Verify(task != null, "Task shoud be not null.");
                // The worker is started outside the lock; it will take _historyLocker itself on
                // every page.
                ThreadPool.QueueUserWorkItem(state => performHistoryRequest((HistoryTask)state), task);
                Log.Debug("Add history task  {0} sort={1}", task.Service.Name, task.Sort);
            }
        }

        /// <summary>
        /// Returns whatever the cache has, possibly null or incomplete, immediately; callers are
        /// expected to ask again while background tasks fill the cache. A service is skipped if it
        /// already has a matching task or if its cached history is marked Completed.
        /// </summary>
        public Models.Api.RequestPage GetRequests(int pageIndex, int pageSize, RequestSortOptions sort, 
            RequestFilterOptions filter)
        {
            // Получаем страницу.
            var responsePage = _cache.GetRequests(pageIndex, pageSize, sort, filter);

            // Если страница имеется в кеше и закешированна полностью — возвращаем то что есть.
            if (responsePage != null && responsePage.IsPageComplete)
                return responsePage;

            foreach (var service in _faceServicesProvider.Services)
            {
                HistoryTask task;
                lock (_historyLocker)
                {
                    // Если задача уже была поставлена, то переходим к следующему серверу.
                    if (_historyQueue.Any(t => t.Service.Name == service.Name && t.Sort == sort && t.Filter == filter))
                    {
                        Log.Debug(@"the history task for {0} already exists with the same sort {1} and filter", 
                            service.Name, sort.ToString());
                        continue;
                    }
                    var historyCacheStatus = _cache.GetHistoryCacheStatus(service.Name, sort, filter);
                    if (historyCacheStatus.Completed)
                    {
                        Log.Debug("The server {0} for history with the sort {1} and filter has alredy get all data.",
                            service.Name, sort.ToString());
                        continue;
                    }
                    // The fetch resumes after the rows already cached. For example, RequestCount
                    // 120 with pageSize 50 gives resume page 2 and a bound of 22. A nonzero
                    // pageSize is required whenever a task has to be queued.
                    var resumePageIndex = historyCacheStatus.RequestCount / pageSize;
                    
                    task = new HistoryTask
                    {
                        Service = service,
                        Sort = sort,
                        Filter = filter,
                        PageIndex = resumePageIndex,
                        MaxPageIndex = resumePageIndex + 20,        // Фикс, пока не убрали пейджинг - тянем с запасом.
                        PageSize = pageSize
                    };
                    _historyQueue.Add(task);
                }
                Guard.Verify(task != null, "Task shoud be not null.");
                ThreadPool.QueueUserWorkItem(state => performHistoryRequest((HistoryTask)state), task);
                Log.Debug("Add history task  {0} sort={1}", task.Service.Name, task.Sort);
            }
            return responsePage;
        }

        /// <summary>
        /// Unknown ids are ignored. Requests that are not in progress are deleted on every service
        /// and then in the cache. Requests still in progress are kept and reported by an exception
        /// thrown after those deletions.
        /// </summary>
        public void Delete(Guid[] requestIds)
        {
            // requests is a deferred query, so each use below calls _cache.GetRequest again; the
            // in-progress check runs after the cache deletion.
            var requests = requestIds
                .Select(requestId => _cache.GetRequest(requestId))
                .Where(request => request != null);

            var uids = requests.Where(request => !request.Status.IsInProgress).Select(request => request.Uid).ToArray();
            if (uids.Any())
            {
                foreach (var service in _faceServicesProvider.Services)
                    service.Delete(uids);
                _cache.Delete(uids);
            }

            var hasInProgress = requests.Any(request => request.Status.IsInProgress);
            if (hasInProgress)
                throw new DeleteInProgressRequestException();
        }

        /// <summary>
        /// Each service is updated before the cache, so an exception from any service leaves the
        /// cache unchanged.
        /// </summary>
        public void SetBookmark(Guid request, string[] tags, string comment)
        {
            foreach (var service in _faceServicesProvider.Services)
                service.SetBookmark(request, tags, comment);
            _cache.SetBookmark(request, tags, comment);
        }

        /// <summary>
        /// Same order as SetBookmark: all services first, then the cache.
        /// </summary>
        public void DeleteBookmark(Guid request)
        {
            foreach (var service in _faceServicesProvider.Services)
                service.DeleteBookmark(request);
            _cache.DeleteBookmark(request);
        }

        /// <summary>
        /// Body of a thread-pool item. An exception escaping a ThreadPool work item would terminate
        /// the process, so every failure is logged and swallowed here.
        /// </summary>
        private void performRequestCancelling(IFaceServiceProxy service, Guid requestUid)
        {
            try
            {
                service.Cancel(requestUid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Cancel protocol request {1} failed at {0}.", service.Name, requestUid);
            }
        }

        /// <summary>
        /// Worker loop for one HistoryTask. It fetches a page, hands the photo ids to the photo
        /// dispatcher, stores the rows in the cache and advances. It stops after a short page,
        /// after passing MaxPageIndex, or when cancelled, unless a Refresh signal arrives first.
        /// </summary>
        private void performHistoryRequest(HistoryTask task)
        {
            // Turns an unavailable service into a cancelled task plus an empty page. The empty
            // page then counts as short, so the loop records the end of data and stops.
            Func<WCFServiceNotAvailableException, int, RequestPage> onFailedRequest = 
                (e, pIndex) =>
                {
                    task.Cancel();
                    return new RequestPage
                    {
                        IsCachingComplete = true,
                        IsPageComplete = true,
                        PageIndex = pIndex,
                        Requests = new RequestInfo[0],
                        TotalCount = 0
                    };
                };

            int pageIndex = task.PageIndex;
            bool lastPage = false;
            while (true)
            {
                RequestPage page = null;
                try
                {
                    page = task.Service.GetRequests(pageIndex, task.PageSize, task.Sort, task.Filter);
                }
                catch (WCFServiceNotAvailableException e)
                {
                    page = onFailedRequest(e, pageIndex);
                }

                Log.Debug("task.Service.GetRequests: {0} {1}  sort={2}",
                    page == null || page.Requests == null ? "<null>" : page.Requests.Count().ToString(),
                    task.Service.Name,
                    task.Sort);

                if (page != null && page.Requests != null)
                {
                    _photoDispatcher.AddPhotos(page.Requests
                                                   .Select(r => new FacePhoto
                                                                    {
                                                                        Uid = r.Request.PhotoId,
                                                                        Server = task.Service.Name
                                                                    }).ToArray());
                    _cache.AddRequests(task.Service.Name, task.Sort, task.Filter, page.Requests);
                    // A page shorter than PageSize means the server has nothing further. The cache
                    // receives an extra null batch at that point, and the loop is marked to
                    // finish.
                    if (page.Requests.Count() < task.PageSize)
                    {
                        _cache.AddRequests(task.Service.Name, task.Sort, task.Filter, null);
                        lastPage = true;
                    }
                    pageIndex++;
                }

                // Full pages continue until the index passes the bound. For example, with
                // PageIndex 0 and MaxPageIndex 20, pages 0 through 20 are fetched, and after page
                // 20 pageIndex is 21, which ends the loop.
                lastPage |= ((pageIndex > task.MaxPageIndex) || task.IsCancelling(100));

                lock (_historyLocker)
                {
                    // Checking Refresh and removing the task happen under the same lock
                    // RefreshRequests uses to find the task and set Refresh. A refresh therefore
                    // either restarts this worker or finds no task and queues a new one; it is
                    // never lost in between. A cancelled task ignores Refresh.
                    if (!task.IsCancelling(0) && task.Refresh.WaitOne(0))
                    {
                        pageIndex = 0;
                        lastPage = false;
                    }

                    if (lastPage)
                    {
                        _historyQueue.Remove(task);
                        Log.Debug("Remove history task {0} {1}", 
                            task.Service.Name, task.IsCancelling(0) ? "canceled" : string.Empty);
                        break;
                    }
                }
            }
            // Set after the task has left _historyQueue; clear and Clear wait on this handle.
            task.Done.Set();
        }

        /// <summary>
        /// Serves a face page from the cache and, unless the cache already covers the whole
        /// navigator block, starts one RequestTask per server of the request.
        /// </summary>
        public FacePage GetFaces(Guid requestUid, int pageIndex, int pageSize,
                                 FaceSortOptions sort, FaceFilterOptions filter)
        {
            FacePage page = _cache.GetFaces(requestUid, pageIndex, pageSize, sort, filter);
            
            if (page != null)
                _photoDispatcher.TryCachePhotos(page.Faces);

            // Rounds up to the end of the current block of PageCountInNavigator pages. For
            // example, pageIndex 13 with a block of 10 gives floor(1.3)+1 = 2, so the bound is 20;
            // pageIndex 0 gives 10.
            var maxPageIndex = ((int)Math.Floor((double)pageIndex / PageCountInNavigator) + 1) * PageCountInNavigator;
            // The cached page is enough only if the request has finished, the page is complete,
            // and the cache holds the full block. For example, a bound of 10 with pageSize 20
            // needs at least 200 faces.
            if (page != null && !page.RequestStatus.IsInProgress && page.IsPageComplete && page.TotalFaces >= maxPageIndex * pageSize)
                return page;

            lock (_requestLocker)
            {
                if (!_requestQueue.Keys.Contains(requestUid))
                {
                    _requestQueue[requestUid] = new List<RequestTask>();
                    Log.Debug("Add " + requestUid);
                }
            }
            RequestInfo request = _cache.GetRequest(requestUid);
            // With no cached request, the page is marked complete with Error state and returned
            // without queuing any work.
            if (request == null)
            {
                page.IsCachingComplete = true;
                page.RequestStatus.State = RequestState.Error;
                return page;
            }
            var servers = _faceServicesProvider.Services
                .Where(s => request.Request.Servers.Contains(s.Name))
                .ToArray();
            foreach (IFaceServiceProxy service in servers)
            {
                RequestTask task;
                lock (_requestLocker)
                {

                    // An existing task only gets its bound raised. performRequest raises the same
                    // field under _requestLocker, so both changes stay serialized.
                    task = _requestQueue[requestUid]
                        .FirstOrDefault(t => t.Service.Name == service.Name && t.Sort == sort && t.Filter == filter);
                    if (task != null)
                    {
                        if (task.MaxPageIndex < maxPageIndex)
                            task.MaxPageIndex = maxPageIndex;
                        Log.Debug(@"the task for {0} {1} already exists with the same sort {2} and filter", requestUid, service.Name, sort.ToString());
                        continue;
                    }
                    var requestCacheStatus = _cache.GetRequestCacheStatus(requestUid, service.Name, sort, filter);
                    if (requestCacheStatus.Completed)
                    {
                        Log.Debug("The server {1} for request {0} with the sort {2} and filter has alredy get all data.",
                            requestUid, service.Name, sort.ToString());
                        continue;
                    }
                    // The fetch resumes after the faces already cached. For example, FaceCount 45
                    // with pageSize 20 gives page 2; pageSize 0 starts at page 0, and
                    // performRequest then fetches no pages at all.
                    var resumePageIndex = (pageSize != 0) ? requestCacheStatus.FaceCount / pageSize : 0;
                    task = new RequestTask
                    {
                        RequestId = requestUid,
                        Service = service,
                        Request = request.Request,
                        Sort = sort,
                        Filter = filter,
                        PageIndex = resumePageIndex,
                        MaxPageIndex = maxPageIndex,
                        PageSize = pageSize
                    };
                    _requestQueue[requestUid].Add(task);
                }

                Guard.Verify(task != null, "Task shoud be not null.");
                ThreadPool.QueueUserWorkItem(state => performRequest((RequestTask)state), task);
                Log.Debug("Add task {0} {1} sort={2}", requestUid.ToString(), task.Service.Name.ToString(), task.Sort.ToString());
            }
            // None of the request's servers is known to the provider, so nothing was queued; the
            // first listed server name goes into the error.
            if (servers.Length == 0)
            {
                var server = request.Request.Servers.FirstOrDefault();
                throw new WCFServiceNotAvailableException(server, String.Format(Resources.NotAvailableServerError, server));
            }
            return page;
        }

        /// <summary>
        /// Cancels this request's face tasks for the given sort and filter, waits for them, then
        /// clears that part of the cache.
        /// </summary>
        public void Clear(Guid requestUid, FaceSortOptions sort, FaceFilterOptions filter)
        {
            IEnumerable<RequestTask> tasks = null;
            lock (_requestLocker)
            {
                if (_requestQueue.Keys.Contains(requestUid))
                {
                    tasks = _requestQueue[requestUid].Where(t => t.Sort == sort && t.Filter == filter).ToArray();

                    foreach (RequestTask task in tasks)
                        task.Cancel();
                }
            }

            // Waited outside _requestLocker, because performRequest takes that lock before it sets
            // Done.
            if (tasks != null && tasks.Any())
                WaitHandle.WaitAll(tasks.Select(t => t.Done).ToArray());

            lock (_requestLocker)
                _cache.Clear(requestUid, sort, filter);
        }

        /// <summary>
        /// Worker loop for one RequestTask. It alternates between polling the request's status
        /// while it is in progress and fetching face pages into the cache. It ends on cancellation,
        /// error, a stalled status, an empty completed page once the request has finished, or
        /// running out of pages after the request finished.
        /// </summary>
        private void performRequest(RequestTask task)
        {
            int pageIndex = task.PageIndex;
            int count = 0;

            RequestStatus status = null, prevStatus = null;
            // The first cancellation check passes 0, ordinary iterations 200, and iterations after
            // an unchanged status 1000.
            int timeout = 0;
            for (;;)
            {
                if (task.IsCancelling(timeout))
                    break;
                // Status is polled only until it leaves InProgress; after that the last status is
                // reused.
                if ((status == null) || (status.State == RequestState.InProgress))
                {
                    try
                    {
                        status = task.Service.GetStatus(task.RequestId);
                    }
                    catch (WCFServiceNotAvailableException)
                    {
                        // An unavailable service cancels the task and substitutes an Error status.
                        // The status is still written to the cache, and the Error branch below
                        // then ends the loop.
                        task.Cancel();
                        status = new RequestStatus
                        {
                            CheckedFaces = 0,
                            Duration = TimeSpan.Zero,
                            LastCheckedFaceTime = SqlDateTime.MinValue.Value,
                            State = RequestState.Error,
                            TotalFaces = 0,
                            TotalFoundFaces = 0
                        };
                    }
                    _cache.UpdateRequest(task.RequestId, task.Service.Name, status);
                    // An unchanged status skips page fetching for this round. After more than
                    // MAX_ITERATIONS such rounds in a row, the worker gives up and only logs a
                    // warning.
                    if (prevStatus == status)
                    {
                        count++;
                        if (count > MAX_ITERATIONS)
                        {
                            Log.Warn("possible server {0} hang. sort {1}", task.Service.Name, task.Sort.ToString());
                            break;
                        }
                        timeout = 1000;
                        continue;
                    }
                    else
                    {
                        count = 0;
                        prevStatus = status;
                    }
                }
                if (((status != null) && (status.State == RequestState.Error)))
                {
                    Log.Warn("status.State={0} sort={1}", status.State, task.Sort.ToString());
                    // Before stopping on error, an empty batch for this server, sort and filter is
                    // written to the cache.
                    _cache.AddFaces(task.RequestId, task.Service.Name, task.Sort, task.Filter,
                                    new Face[0] {});
                    break;
                }
                if ((pageIndex <= task.MaxPageIndex) && (task.PageSize > 0))
                {
                    FacePage page;
                    try
                    {
                        page = task.Service.GetFaces(task.RequestId, pageIndex,
                                              task.PageSize, task.Sort, task.Filter);
                    }
                    catch (WCFServiceNotAvailableException)
                    {
                        page = new FacePage
                        {
                            Faces = new Face[0],
                            IsCachingComplete = true,
                            IsPageComplete = true,
                            PageIndex = pageIndex,
                            RequestStatus = status,
                            RequestUid = task.RequestId,
                            TotalFaces = 0
                        };
                    }

                    Log.Debug("task.Service.GetFaces: {0} {1}  sort={2}",
                        page == null || page.Faces == null ? "<null>" : page.Faces.Count().ToString(),
                        task.Service.Name,
                        task.Sort.ToString());

                    if (page != null && page.Faces != null)
                    {
                        // The same page can be polled several times while it fills, and
                        // CachedFacesCount holds how many of its faces are already cached. For
                        // example, a first poll returning 7 faces adds 7; a later poll with 12
                        // adds only faces 8 to 12 via Skip(7). The photos are trimmed by the same
                        // count.
                        if ((page.Faces.Count() > task.CachedFacesCount) || (page.IsPageComplete))
                        {
                            if (page is FacePageWithPhoto)
                            {
                                FacePageWithPhoto pageWithPhoto = page as FacePageWithPhoto;
                                if (pageWithPhoto.Photos != null)
                                {
                                    _photoDispatcher.AddPhotos(pageWithPhoto.Photos
                                                                   .Skip(task.CachedFacesCount)
                                                                   .ToArray());
                                }
                            }
                            _cache.AddFaces(task.RequestId, task.Service.Name, task.Sort, task.Filter,
                                            page.Faces.Skip(task.CachedFacesCount).ToArray());
                            task.CachedFacesCount = page.Faces.Count();
                        }

                        // On a complete page the worker moves to the next one. An empty complete
                        // page after the request has finished means the data is exhausted.
                        if (page.IsPageComplete)
                        {
                            if ((page.Faces.Count() == 0) && (status.State != RequestState.InProgress))
                                break;
                            pageIndex++;
                            task.CachedFacesCount = 0;
                        }
                    }

                    // Past the bound, the worker extends it by one navigator block if the cache
                    // still holds fewer faces than the bound implies. For example, bound 10 with
                    // PageSize 20 and only 150 faces cached raises the bound to 20.
                    if (pageIndex > task.MaxPageIndex)
                    {
                        var requestFacePage = _cache.GetFaces(task.RequestId, 0, 0, task.Sort, task.Filter);
                        if (requestFacePage.TotalFaces < task.MaxPageIndex*task.PageSize)
                        {
                            lock (_requestLocker)
                            {
                                task.MaxPageIndex += PageCountInNavigator;
                            }
                        }
                    }
                }
                else if ((status != null) && (status.State != RequestState.InProgress))
                    break;

                timeout = 200;
            }
            // The request's entry is dropped with its last task so GetFaces recreates it later.
            // Done is set while holding the lock; waiters in Clear block outside it.
            lock (_requestLocker)
            {
                _requestQueue[task.RequestId].Remove(task);
                Log.Debug("Remove task {0} {1}", task.RequestId.ToString(), task.Service.Name.ToString());
                
                if (_requestQueue[task.RequestId].Count() == 0)
                {
                    _requestQueue.Remove(task.RequestId);
                    Log.Debug("Remove " + task.RequestId.ToString());
                }
                task.Done.Set();
            }
        }

        /// <summary>
        /// server must name exactly one service: SingleOrDefault throws when several match and
        /// returns null when none does. The service is updated before the cache.
        /// </summary>
        public void SetCategory(string server, Guid faceId, Guid categoryId)
        {
            var service = _faceServicesProvider.Services.SingleOrDefault(s => s.Name == server);
            service.SetCategory(server, faceId, categoryId);
            _cache.SetCategory(server, faceId, categoryId);
        }

        /// <summary>
        /// Same lookup rule and service-then-cache order as SetCategory.
        /// </summary>
        public void RemoveCategory(string server, Guid faceId, Guid categoryId)
        {
            var service = _faceServicesProvider.Services.SingleOrDefault(s => s.Name == server);
            service.RemoveCategory(server, faceId, categoryId);
            _cache.RemoveCategory(server, faceId, categoryId);
        }

        /// <summary>
        /// Create relies on this lookup to reject requests whose photo is unknown.
        /// </summary>
        public FacePhoto GetPhoto(Guid photoUid)
        {
            return _photoDispatcher.GetPhoto(photoUid);
        }

        public void AddPhoto(FacePhoto photo)
        {
            _photoDispatcher.AddPhoto(photo);
        }

        #endregion

        /// <summary>
        /// Unsubscribes from the removed servers and clears their history tasks and cache before
        /// subscribing to the new ones. The clear blocks the thread raising Changed until those
        /// workers finish. A server present in both lists is cleared and then subscribed again.
        /// </summary>
        private void faceServicesProviderChanged(object sender, FaceServiceProxyProviderChandedEventArgs e)
        {
            Log.Debug("faceServicesProviderChanged: \r\n Old:\r\n\t{0}\r\nNew:\r\n\t{1}",
                string.Join("\r\n\t", e.OldServers.Select(s => s.Name).ToArray()),
                string.Join("\r\n\t", e.NewServers.Select(s => s.Name).ToArray()));

            foreach (var server in e.OldServers)
            {
                server.Connected -= serverConnected;
                server.Disconnected -= serverDisconnected;
            }

            if (e.OldServers.Any())
                clear(e.OldServers.Select(s => s.Name).ToArray());

            foreach (var server in e.NewServers)
            {
                server.Connected += serverConnected;
                server.Disconnected += serverDisconnected;
            }
        }

        private void serverConnected(object sender, EventArgs e)
        {
            var server = (IFaceServiceProxy)sender;
            Log.Debug("serverConnected: \"{0}\"", server.Name);
        }

        /// <summary>
        /// Clears every service that is currently not alive, not just the sender. The clear runs on
        /// the thread pool so the event thread is not blocked while clear waits for workers.
        /// </summary>
        private void serverDisconnected(object sender, EventArgs e)
        {
            var server = (IFaceServiceProxy)sender;
            Log.Debug("serverDisconnected: \"{0}\"", server.Name);

            var unAvailableServers = _faceServicesProvider.Services.Where(s => !s.IsAlive).Select(s => s.Name).ToArray();
            ThreadPool.QueueUserWorkItem(s => clear((string[])s), unAvailableServers);
        }
    }
}
