/*
 * Runs a simulated face search in chunks on the thread pool. The constructor stamps the start
 * time, creates an in-progress status and queues the first work item. Each work item waits the
 * configured delay, checks the next chunk of provider faces from newest to oldest, stores the
 * matches with a fresh similarity score, and queues another item until every face is checked or
 * the state is no longer InProgress. Meanwhile callers read a status snapshot or pages of matches,
 * cancel the search, or edit the bookmark, and most reads and writes of the shared status and
 * match list happen under a lock on the task instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Drarerex.FaceService.Contract;
using Drarerex.FaceService.Utils;
using Drarerex.FaceService.Contract.Options;
using System.Threading;
using Drarerex.FaceService.Contract.RequestCriteria;
using Drarerex.FaceService.Contract.RequestFilters;
using Drarerex.FaceService.Contract.FaceMetadata;

namespace Drarerex.FaceService.Mock
{
    class RequestTask
    {
        Request _request;
        DataProvider _provider;
        /// <summary>
        /// Count of faces already checked in newest-first order; it is the Skip offset for the next
        /// chunk and is published as CheckedFaces.
        /// </summary>
        int _index;
        readonly int _chunkSize;
        readonly int _timeoutMilliseconds;

        /// <summary>
        /// Matches gathered across all chunks; ThreadProc appends to it and GetFaces reads it, both
        /// under the lock on this task.
        /// </summary>
        List<SimilarFace> _list = new List<SimilarFace>();

        /// <summary>
        /// The status object lives on the request, so anything holding the same Request sees the
        /// updates made here.
        /// </summary>
        RequestStatus Status {
            get { return _request.Status; }
            set { _request.Status = value; }
        }

        public RequestTask(Request request, DataProvider provider, int chunkSize, int timeoutMilliseconds)
        {
            _chunkSize = chunkSize;
            _timeoutMilliseconds = timeoutMilliseconds;
            _request = request;
            _provider = provider;
            // The start time is set once here; Duration is measured from it, and
            // PeriodRequestFilter and the StartTime sort key also compare against it.
            _request.StartTime = DateTime.UtcNow;

            // LastCheckedFaceTime starts at the newest face time because faces are scanned from
            // newest to oldest.
            Status = new RequestStatus
            {
                CheckedFaces = 0,                
                TotalFaces = _provider.Faces.Count(),
                State = RequestState.InProgress,
                TotalFoundFaces = 0,
                LastCheckedFaceTime = _provider.Faces.Max(f => f.GetTime()),
                Duration = TimeSpan.Zero
            };
            
            // The item is queued only after the status exists, so the first chunk always finds an
            // InProgress state to check.
            ThreadPool.QueueUserWorkItem(ThreadProc, this);
        }

        private static void ThreadProc(Object stateInfo)
        {
            var task = (RequestTask)stateInfo;

            // Every chunk waits the full timeout first, so 1000 faces with chunk size 100 and 500
            // ms take ten chunks, roughly five seconds.
            Thread.Sleep(task._timeoutMilliseconds);

            // A cancel during the sleep ends the chain here: no chunk is checked and no further
            // item is queued.
            if (task.Status.State != RequestState.InProgress)
                return;

            // Sorting newest first and skipping the faces already checked lets each pass resume
            // exactly where the previous pass stopped.
            var faces = task._provider.Faces
                .OrderByDescending(f => f.GetTime()) // Desc order
                .Skip(task._index)
                .Take(task._chunkSize);

            // Only faces that satisfy the request criteria are kept, each scored against the
            // request's PhotoPattern criterion under a new random Uid.
            var list = faces
                .Where(f => f.IsMatch(task._request))
                .Select(f =>
                {
                    return new SimilarFace
                    {
                        Face = f,
                        Similarity = new Similarity
                        {
                            Uid = Guid.NewGuid(),
                            Value = f.ComputeSimilarity(task._request.GetCriterion<PhotoPattern>())
                        }
                    };
                });

            lock (task)
            {
                // The offset advances by faces checked, not faces matched: a chunk of 100 with 3
                // matches still moves it by 100.
                task._index += faces.Count();
                task._list.AddRange(list);

                task.Status.CheckedFaces = task._index;
                // Because the chunk is in descending time order, its last face is the oldest one
                // checked so far.
                task.Status.LastCheckedFaceTime = faces.Last().GetTime();
                task._request.Duration = DateTime.UtcNow - task._request.StartTime;
                task.Status.Duration = task._request.Duration;
                task.Status.TotalFoundFaces = task._list.Count;

                // Completion compares the checked count with the TotalFaces value counted in the
                // constructor.
                if (task._index >= task.Status.TotalFaces)
                {
                    task.Status.State = RequestState.Completed;
                }

                // A new item is queued only while the state is still InProgress, so completion or
                // cancellation ends the chain.
                if (task.Status.State == RequestState.InProgress)
                {
                    ThreadPool.QueueUserWorkItem(ThreadProc, task);
                }
            }            
        }

        /// <summary>
        /// Returns a copy built under the lock, so the caller gets a consistent snapshot that later
        /// chunks cannot change.
        /// </summary>
        public RequestStatus GetStatus()
        {
            lock (this)
            {
                var status = new RequestStatus
                {
                    State = Status.State,
                    CheckedFaces = Status.CheckedFaces,
                    TotalFaces = Status.TotalFaces,
                    TotalFoundFaces = Status.TotalFoundFaces,
                    LastCheckedFaceTime = Status.LastCheckedFaceTime,
                    Duration = Status.Duration
                };

                return status;
            }
        }

        /// <summary>
        /// Filters the matches, orders them by the calendar day of the face time and then by the
        /// per-face sort key, and returns one zero-based page: page 2 with size 20 skips 40
        /// entries.
        /// </summary>
        public FaceGetResponse GetFaces(MetadataTypes[] requiredMetadata, int pageIndex, int pageSize, FaceSortOptions sort, FaceFilterOptions filter)
        {
            var faces = new Face[0];

            lock (this)
            {
                // The check runs before any paging, so a rejected sort returns no faces at all.
                if (Status.State == RequestState.InProgress && sort != FaceSortOptions.Default)
                {
                    throw new ArgumentException("The sort flags must be FaceSortOptions.Default during request progress.", "sort");
                }

                var dataSource = _list
                    .Where(f => f.IsMatch(filter));

                IOrderedEnumerable<SimilarFace> orderedDataSource;

                // Date removes the time of day, so faces are grouped by day and the FaceOrder sort
                // only orders faces within one day.
                if (sort.GroupOrder == SortOrder.Ascending)
                {
                    orderedDataSource = dataSource.OrderBy(f => f.Face.GetTime().Date);
                }
                else
                {
                    orderedDataSource = dataSource.OrderByDescending(f => f.Face.GetTime().Date);
                }

                if (sort.FaceOrder == SortOrder.Ascending)
                {
                    dataSource = orderedDataSource.ThenBy(f => f.GetOrderKey(sort));
                }
                else
                {
                    dataSource = orderedDataSource.ThenByDescending(f => f.GetOrderKey(sort));
                }

                lock (this)
                {
                    var list = dataSource
                       .Skip(pageIndex * pageSize)
                       .Take(pageSize);

                    faces = list
                        .Select(f => new Face
                        {
                            Uid = f.Face.Uid,
                            Metadata = f.GetMetadataArray(requiredMetadata)
                        })
                        .ToArray();

                    // A short page while the search runs means more matches may still arrive: 7 of
                    // 20 gives true while InProgress and false once Completed.
                    return new FaceGetResponse
                    {
                        Faces = faces,
                        IsIncomplete = faces.Count() < pageSize && Status.State == RequestState.InProgress
                    };
                }
            }
        }

        public Guid Uid
        {
            get { return _request.Uid; }
        }

        /// <summary>
        /// Only an in-progress task can become Canceled; a completed one keeps its state, and a
        /// pending item stops when it wakes and sees the new state.
        /// </summary>
        internal void Cancel()
        {
            lock (this)
            {
                if(Status.State == RequestState.InProgress)
                    Status.State = RequestState.Canceled;
            }
        }

        /// <summary>
        /// The whole bookmark is replaced, so tags and comment from any earlier bookmark are
        /// discarded.
        /// </summary>
        internal void SetBookmark(string[] tags, string comment)
        {
            lock (this)
            {
                _request.Bookmark = new Bookmark
                {
                    Tags = tags,
                    Comment = comment
                };
            }
        }

        internal void DeleteBookmark()
        {
            lock (this)
            {
                _request.Bookmark = null;
            }
        }

        /// <summary>
        /// Request-level filter in which every filter must pass; null options or a null filter list
        /// match all requests, and filter types other than bookmark and period are ignored.
        /// </summary>
        internal bool IsMatch(RequestFilterOptions filters)
        {
            if (filters == null || filters.Filters == null) return true;
            
            lock(this)
            {
                foreach (var filter in filters.Filters)
                {
                    if (filter is BookmarkRequestFilter)
                    {
                        var f = (filter as BookmarkRequestFilter);

                        if (!string.IsNullOrEmpty(f.SearchText))
                        {
                            // With non-empty search text the request fails if it has no bookmark,
                            // or if neither the comment nor any tag contains the text
                            // case-insensitively; text "car" matches tag "Cars".
                            if (_request.Bookmark == null ||
                                (string.IsNullOrEmpty(_request.Bookmark.Comment) || _request.Bookmark.Comment.IndexOf(f.SearchText, StringComparison.InvariantCultureIgnoreCase) < 0) &&
                                (_request.Bookmark.Tags == null || _request.Bookmark.Tags.All(t => t.IndexOf(f.SearchText, StringComparison.InvariantCultureIgnoreCase) < 0)))
                                return false;
                        }
                    }
                    else if (filter is PeriodRequestFilter)
                    {  
                        var f = (filter as PeriodRequestFilter);
                        // Reversed bounds throw even when earlier filters already passed; both
                        // bounds are inclusive, so a StartTime equal to From or To matches.
                        if (f.From > f.To)
                        {
                            throw new ArgumentException("PeriodRequestFilter.From must be less PeriodRequestFilter.To", "filters");
                        }
                        else if (_request.StartTime < f.From || _request.StartTime > f.To)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
            
        }

        /// <summary>
        /// Sort key for requests: null options fall back to StartTime, a missing bookmark gives a
        /// null Comment key, and unknown criteria give null.
        /// </summary>
        public object GetOrderKey(RequestSortOptions sort)
        {
            lock (this)
            {
                if (sort == null || sort.Criteria == RequestSortCriteria.StartTime)
                {
                    return _request.StartTime;
                }
                else if (sort.Criteria == RequestSortCriteria.Comment)
                {
                    return _request.Bookmark == null ? null : _request.Bookmark.Comment;
                }
                else if (sort.Criteria == RequestSortCriteria.Author)
                {
                    return _request.Author;
                }

                return null;
            }
        }

        /// <summary>
        /// Hands out the live request object without taking the lock.
        /// </summary>
        internal Request GetRequest()
        {
            return _request;
        }
    }   
}
