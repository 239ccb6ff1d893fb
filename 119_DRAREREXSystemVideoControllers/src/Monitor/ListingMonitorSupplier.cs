using DRAREREX.Framework.BaseUtils;
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using System.Linq;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Video.Controllers.Monitor
{
    /// <summary>
    /// LayoutSupplier implementation for listing monitor.
    /// </summary>
    public class ListingMonitorSupplier : IDisposable
    {
        private readonly IMonitorController _controller;
        private readonly IVideoMonitorModel _model;
        private readonly ILayoutManager _layoutManager;
        private ILayout _preselectedLayout;
        private readonly Queue<ViewportIdToVideoData> _preselectedCameraAdaptersData;
        private readonly HashSet<short> _updatedViewports;

        /// <summary>
        /// Queued reservations are handed out in the order the preselected layout's cells were
        /// enumerated, one per call to GetVideoDataAndViewportId.
        /// </summary>
        public ListingMonitorSupplier(IMonitorController controller, IVideoMonitorModel videoModel, ILayoutManager layoutManager)
        {
            _controller = Guard.ArgumentNotNull(controller, "controller");
            _model = Guard.ArgumentNotNull(videoModel, "videoModel");
            _layoutManager = Guard.ArgumentNotNull(layoutManager, "layoutManager");
            _preselectedCameraAdaptersData = new Queue<ViewportIdToVideoData>();
            _updatedViewports = new HashSet<short>();
        }

        public void Dispose()
        {
            clearPreselectedCameras();
        }

        public void SubscribeOnPreselectedLayoutUpdate()
        {
            // Unsubscribing first keeps a repeated call from attaching the handler twice, which
            // would run it twice per change.
            UnsubscribeOnPreselectedLayoutUpdate();
            _layoutManager.PreselectedLayoutChanged += layoutManager_PreselectedLayoutChanged;
        }

        public void UnsubscribeOnPreselectedLayoutUpdate()
        {
            _layoutManager.PreselectedLayoutChanged -= layoutManager_PreselectedLayoutChanged;
        }

        /// <summary>
        /// Set viewport ids that was updated.
        /// </summary>
        public void SetUpdatedViewports(IEnumerable<short> updatedViewports)
        {
            foreach (short viewportId in updatedViewports)
            {
                _updatedViewports.Add(viewportId);
            }
        }

        public void ReserveVideoDataForNextLayout()
        {
            // Viewports marked as updated belong to the previous reservation round, so they are
            // forgotten before new streams are reserved.
            _updatedViewports.Clear();

            if (_preselectedLayout == null)
                return;

            // Each camera cell reserves one viewport and enqueues it; calling this again without
            // consuming the queue adds a second set on top of the first.
            foreach (ICell cell in _preselectedLayout.Cells)
            {
                //Only camera can be in preselected layout, no sequences or maps.
                if (cell.BoardSettings != null) 
                    continue;

                IVideoData videoData;
                // The returned viewport id need not match the cell's position, so it is stored
                // together with its video data.
                short viewportId = _controller.RequestVideoDataWithoutPreselectedFor(cell.CameraAdapter, out videoData);
                // The stream is connected with false so it is reserved and fed in advance rather
                // than shown as a normal live source.
                _model.ConnectToDisplayStream(viewportId, false);
                _preselectedCameraAdaptersData.Enqueue(new ViewportIdToVideoData(viewportId, videoData));
            }
        }

        /// <summary>
        /// Determines if viewport was reserved for preselected layout and content already send and played.
        /// </summary>
        public bool IsContentReceiveFor(short viewportId)
        {
            return _updatedViewports.Contains(viewportId);
        }

        /// <summary>
        /// Determines if cameras data was reserved for preselected layout and availible to use for it.
        /// </summary>
        public bool HasPreselectedCameras()
        {
             // True while at least one reserved viewport is still unused; callers are expected to
             // check this before GetVideoDataAndViewportId.
             return _preselectedCameraAdaptersData.Any();
        }

        /// <summary>
        /// Viewport id need return too, because viewport id an camera adapter not strictly related.
        /// </summary>
        public short GetVideoDataAndViewportId(out IVideoData videoData)
        {
            // An empty queue is a caller error; after logging, -1 and null video data are returned
            // instead of throwing from Dequeue.
            if (_preselectedCameraAdaptersData.Count == 0)
            {
                Guard.LogAndFail("Try to get camera without checking if preselected camera exist.");
                videoData = null;
                return -1;
            }

            var viewportIdToVideoData = _preselectedCameraAdaptersData.Dequeue();
            videoData = viewportIdToVideoData.VideoData;
            return viewportIdToVideoData.ViewportId;
        }

        private void layoutManager_PreselectedLayoutChanged(object sender, DataEventArgs<ILayout> e)
        {
            // A null or different layout releases the reserved streams; the same layout keeps the
            // existing queue until the next reservation.
            if (e.Data == null || !ReferenceEquals(e.Data, _preselectedLayout))
            {
                clearPreselectedCameras();
            }
            _preselectedLayout = e.Data;
        }

        //Used when preselected layout was removed.
        private void clearPreselectedCameras()
        {
            //Move all preselected, but not used yet adapters to trash.
            foreach (ViewportIdToVideoData viewportIdToVideoData in _preselectedCameraAdaptersData)
            {
                // Only reservations still in the queue are removed here; ones already dequeued
                // belong to whoever took them.
                _model.RemoveSource(viewportIdToVideoData.ViewportId);
            }
            _preselectedCameraAdaptersData.Clear();
            _updatedViewports.Clear();
        }
    }
}
