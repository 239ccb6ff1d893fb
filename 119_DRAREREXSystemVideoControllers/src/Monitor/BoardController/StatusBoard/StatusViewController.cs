/*
 * Drives a status board that shows either one view per host or, for a chosen host, one view per
 * camera, and keeps those views in a user-chosen sort order. The two info-object lists hold the
 * data in display order. After each update or sort request they are re-sorted through
 * SortTextController and pushed into the existing board controls by position, so controls are
 * reused rather than rebuilt. ColumnWidthController re-fits columns after changes, and board
 * clicks raise RequestCameraView or RequestHostView so the owner can switch modes. Global mouse
 * moves keep one hovered element highlighted, and Dispose undoes each subscription made in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Contracts.Controls.Boards;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Factories.Contracts;
using BoardParams = DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard
{
    public class StatusViewController : IStatusViewController
    {
        private readonly IStatusBoard _statusBoard;
        private readonly IGlobalEvents _globalEvents;
        /// <summary>
        /// The element last marked selected by hover tracking, or null; only this field decides
        /// which element gets deselected next.
        /// </summary>
        private IBoardSelectableView _selectedEvent;
        /// <summary>
        /// Host data in display order. The i-th host view on the board shows the i-th entry, so
        /// this list needs at least as many entries as there are host views.
        /// </summary>
        private List<IHostStatusInfoObject> _hostInfoObjects;
        /// <summary>
        /// Camera data in display order, matched to camera views by position. updateCameraViewCount
        /// also reads its count as the number of camera views now on the board.
        /// </summary>
        private List<ICameraStatusInfoObject> _cameraInfoObjects;
        private readonly IVideoControlsFactory _factory;
        private readonly ColumnWidthController _columnWidthController;
        private readonly SortTextController _sortTextController;

        public StatusViewController(IStatusBoard statusBoard, IVideoControlsFactory factory)
        {
            // The factory is checked for null before use; the status board is stored without a
            // check.
            _factory = factory.ArgumentNotNull("factory");

            _statusBoard = statusBoard;
            // Mouse moves come from a service-located IGlobalEvents, so hover highlighting follows
            // the pointer anywhere. Dispose must unsubscribe, or the event source keeps a
            // reference to this controller.
            _globalEvents = DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IGlobalEvents>();
            _globalEvents.GlobalMouseMove += globalEvents_GlobalMouseMove;

            _hostInfoObjects = new List<IHostStatusInfoObject>();
            _cameraInfoObjects = new List<ICameraStatusInfoObject>();

            _statusBoard.BackButtonClicked += statusBoard_BackButtonClicked;
            _statusBoard.ElementClicked += statusBoard_ElementClicked;

            _columnWidthController = new ColumnWidthController(statusBoard);
            _sortTextController = new SortTextController(_statusBoard);
            // A sort request re-sorts whichever list is currently shown; see
            // sortTextController_SortRequested.
            _sortTextController.SortRequested += sortTextController_SortRequested;
        }

        public event DataEventHandler<IStatusHostContainer> RequestCameraView;

        public event EventHandler RequestHostView;

        public void Dispose()
        {
            _sortTextController.SortRequested -= sortTextController_SortRequested;
            _sortTextController.Dispose();
            _columnWidthController.Dispose();
            // Passing null clears and hides the title, because updateTitle only shows it for a
            // non-null info object.
            updateTitle(null, string.Empty);
            _globalEvents.GlobalMouseMove -= globalEvents_GlobalMouseMove;
            _statusBoard.BackButtonClicked -= statusBoard_BackButtonClicked;
            _statusBoard.ElementClicked -= statusBoard_ElementClicked;
        }

        public void ScrollAndShowHostView(IStatusHostContainer host)
        {
            // Scrolls to each host view whose container equals the given host; if none matches,
            // nothing happens.
            foreach (var statusView in _statusBoard.ScrollableControls)
            {
                var hostStatusView = statusView as IHostStatusView;
                if (hostStatusView != null && hostStatusView.InfoObject.HostContainer.Equals(host))
                {
                    _statusBoard.ScrollToElement(hostStatusView, true);
                }
            }
        }

        /// <summary>
        /// Empties both data lists together with the board's controls and column state, so the
        /// positional pairing of lists and views starts over from zero.
        /// </summary>
        public void ClearViews()
        {
            _hostInfoObjects.Clear();
            _cameraInfoObjects.Clear();
            _columnWidthController.Clear();

            _statusBoard.RemoveAndDisposeAll();
        }

        /// <summary>
        /// Builds host views: the title takes its column labels from the first object, and an empty
        /// sequence hides it. One view is then appended per object in sorted order, and each object
        /// is also appended to _hostInfoObjects, so any entries already there stay ahead of the new
        /// ones.
        /// </summary>
        public void AddHostStatuses(IEnumerable<IHostStatusInfoObject> infoObjects)
        {
            _sortTextController.IsHostView = true;
            updateTitle(infoObjects.FirstOrDefault(), _sortTextController.HostSelectedTitle.Key, _sortTextController.HostSelectedTitle.Value);
            _sortTextController.Sort(infoObjects, false).ForEach(addStatusViewForHost);
            _columnWidthController.SetColumnWidth();
        }

        /// <summary>
        /// Merges one host's new data into the list by adding, replacing or dropping it by display
        /// name. It then re-sorts the list and rewrites every host view by position, so a changed
        /// value can move the host to another row without recreating controls.
        /// </summary>
        public void UpdateStatusForHost(IHostStatusInfoObject infoObject, bool hideThisHost = false)
        {
            _sortTextController.IsHostView = true;
            updateTitle(infoObject, _sortTextController.HostSelectedTitle.Key, _sortTextController.HostSelectedTitle.Value);
            updateHostInfoObjects(infoObject, hideThisHost);
            
            _hostInfoObjects = _sortTextController.Sort(_hostInfoObjects, true);

            updateHostViews();
            _columnWidthController.SetColumnWidth();
        }

        public void UpdateStatusForCameras(IHostStatusInfoObject detailedHostStatus, bool defferedSort = false)
        {
            // The header names the host whose cameras are shown and carries its overall severity.
            _statusBoard.HeaderText = detailedHostStatus.DisplayName;
            _statusBoard.HeaderState = detailedHostStatus.CommonStateSeverity;

            if (!_statusBoard.ShowHeader)
            {
                _statusBoard.ShowHeader = true;
            }

            _sortTextController.IsHostView = false;
            updateTitle(detailedHostStatus.CameraInfoPresenters.FirstOrDefault(), _sortTextController.CameraSelectedTitle.Key, _sortTextController.CameraSelectedTitle.Value);
            // Must run before _cameraInfoObjects is replaced, because it sizes the board against
            // the old list's count. Example: 5 old cameras and 3 new ones give a difference of -2,
            // so two camera controls are removed, and the positional rewrite below fills the
            // remaining three.
            updateCameraViewCount(detailedHostStatus.CameraInfoPresenters);

            _cameraInfoObjects = _sortTextController.Sort(detailedHostStatus.CameraInfoPresenters, defferedSort);

            updateCameraViews();
            _columnWidthController.SetColumnWidth();
        }

        public void UpdateCameraViews()
        {
            // Re-sorts the cameras already held and refreshes their views, for when their values
            // changed without a new host status.
            _cameraInfoObjects = _sortTextController.Sort(_cameraInfoObjects, true);

            updateCameraViews();
            _columnWidthController.SetColumnWidth();
        }

        private void sortTextController_SortRequested(object sender, EventArgs e)
        {
            // Re-sorts only the list for the mode now shown and rewrites the existing views by
            // position, without changing how many there are.
            if (_sortTextController.IsHostView)
            { 
                _hostInfoObjects = _sortTextController.Sort(_hostInfoObjects, false);
                updateHostViews();
            }
            else
            {
                _cameraInfoObjects = _sortTextController.Sort(_cameraInfoObjects, false);
                updateCameraViews();
            }
        }

        private void addStatusViewForHost(IHostStatusInfoObject infoObject)
        {
            // Host mode has no header, so adding any host view hides it.
            _statusBoard.ShowHeader = false;

            // TextOnly and ImageAndText each pick their own view kind; any other view state falls
            // back to the image-only view.
            var view = _statusBoard.ViewState == BoardParams.BoardViewState.TextOnly
                ? _factory.CreateHostStatusViewText()
                : _statusBoard.ViewState == BoardParams.BoardViewState.ImageAndText
                    ? _factory.CreateHostStatusViewImageAndText()
                    : _factory.CreateHostStatusViewImage();
            view.InfoObject = infoObject;

            // The data list grows with the board, which keeps the i-th object paired with the i-th
            // host view.
            _hostInfoObjects.Add(infoObject);
            _statusBoard.AddElement(view);
        }

        private void updateHostViews()
        {
            // Only host views advance the index, so other controls on the board are skipped
            // without shifting the pairing.
            int index = 0;
            foreach (var scrollableControl in _statusBoard.ScrollableControls)
            {
                var view = scrollableControl as IHostStatusView;
                if (view != null)
                { 
                    view.InfoObject = _hostInfoObjects[index];
                    index++;
                }
            }
        }

        private void updateHostInfoObjects(IHostStatusInfoObject infoObject, bool hideThisHost = false)
        {
            // Hosts are matched by display name, ignoring case.
            var infoObjectToUpdate = _hostInfoObjects.FirstOrDefault(obj => string.Equals(obj.DisplayName, infoObject.DisplayName, StringComparison.InvariantCultureIgnoreCase));

            // Hiding removes the data entry and one control. The first control on the board is
            // taken rather than the matching one, because the later positional rewrite reassigns
            // every remaining host view anyway.
            if (infoObjectToUpdate != null && hideThisHost)
            {
                _hostInfoObjects.Remove(infoObjectToUpdate);
                _statusBoard.RemoveElement(_statusBoard.ScrollableControls.First());
            }
            // An unknown host that should be shown gets a new view; an unknown host that should be
            // hidden changes nothing.
            if (infoObjectToUpdate == null && hideThisHost == false)
            {
                addStatusViewForHost(infoObject);
            }
            else if (infoObjectToUpdate != null && hideThisHost == false)
            {
                // A known host's old object is swapped for the new one at the end of the list; the
                // caller's re-sort puts it back in its place.
                _hostInfoObjects.Remove(infoObjectToUpdate);
                _hostInfoObjects.Add(infoObject);
            }
        }        

        private void updateCameraViews()
        {
            // The i-th camera view receives the i-th info object, so the board must not hold more
            // camera views than the list has entries.
            _statusBoard.ScrollableControls.OfType<ICameraStatusView>().ForEach((view, index) => view.SetInfo(_cameraInfoObjects[index++]));
        }

        private void updateCameraViewCount(ICameraStatusInfoObject[] cameraInfoList)
        {
            // Brings the number of camera controls in line with the new camera count, taking the
            // old list's count as the number of views now present.
            int difference = cameraInfoList.Length - _cameraInfoObjects.Count;

            if (difference < 0)
            {
                for (int i = 0; i < Math.Abs(difference); i++)
                {
                    _statusBoard.RemoveElement(_statusBoard.ScrollableControls.First());
                }
            }
            else if (difference > 0)
            {
                for (int i = 0; i < difference; i++)
                {
                    // New views are seeded with the first camera only so they have some data;
                    // updateCameraViews overwrites them by position right after. A positive
                    // difference means the array is non-empty, so index 0 exists.
                    addCameraView(cameraInfoList[0]);
                }
            }
        }

        private void addCameraView(ICameraStatusInfoObject infoObject)
        {
            var view = _statusBoard.ViewState == BoardParams.BoardViewState.TextOnly
                ? _factory.CreateCameraStatusViewText()
                : _statusBoard.ViewState == BoardParams.BoardViewState.ImageAndText
                    ? _factory.CreateCameraStatusViewImageAndText()
                    : _factory.CreateCameraStatusViewImage();
            view.SetInfo(infoObject);

            _statusBoard.AddElement(view);
        }

        private void updateTitle(IStatusInfoObject statusInfo, string selectedTitle = "", bool isAscendingOrder = false)
        {
            // The title bar is used only in text-only mode. In other modes, or with no object to
            // read column titles from, it is cleared and hidden.
            if (_statusBoard.ViewState == BoardParams.BoardViewState.TextOnly && statusInfo != null)
            {
                _statusBoard.Title.SetStatusInfo(statusInfo.Title, selectedTitle, isAscendingOrder);

                _statusBoard.Title.IsVisible = true;
            }
            else
            {
                _statusBoard.Title.Clear();
                _statusBoard.Title.IsVisible = false;
            }
        }

        private void statusBoard_ElementClicked(object sender, DataEventArgs<IGraphicControl> e)
        {
            // Only host views lead anywhere: clicking one asks the owner to open that host's
            // cameras, and clicks on other elements are ignored.
            var hostStatusView = e.Data as IHostStatusView;

            if (hostStatusView != null)
            {
                CallHelper.Call(this, RequestCameraView, hostStatusView.InfoObject.HostContainer);
            }
        }

        private void statusBoard_BackButtonClicked(object sender, EventArgs e)
        {
            // The back button asks the owner to return to the host list.
            CallHelper.Call(this, RequestHostView);
        }

        private void globalEvents_GlobalMouseMove(object sender, GlobalMouseEventArgs e)
        {
            // Finds the selectable board element under the pointer, if any. Moving within the same
            // element returns early, so the highlight is not toggled on every move.
            var mouseControl = e.ControlWithMouse.FindAncestor<IBoardSelectableView>();

            if (mouseControl == _selectedEvent)
            {
                return;
            }

            // The previous element is deselected before a different one is considered, so this
            // controller highlights at most one element.
            if (_selectedEvent != null)
            {
                _selectedEvent.IsSelected = false;
            }

            // An element scrolled out of view is not highlighted, and the tracked selection is
            // reset to null.
            if (mouseControl != null && _statusBoard.IsElementVisible(mouseControl))
            {
                _selectedEvent = mouseControl;
                _selectedEvent.IsSelected = true;
            }
            else
            {
                _selectedEvent = null;
            }
        }
    }
}
