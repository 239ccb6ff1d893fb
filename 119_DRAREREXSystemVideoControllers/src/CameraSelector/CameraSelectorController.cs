using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controls.CameraSelector;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Video.Controllers.CameraSelector
{
    /// <summary>
    /// The older generation's camera selector (the current client has ObjectTreePanelController): passes a camera
    /// picked in the selector's thumbnails or in its depended object tree on as <see cref="CameraSelected"/>, and
    /// the selector's expand request as <see cref="ExpandSelectedChannelRequest"/>. The selector view may be absent
    /// (the side toolbar's tree only).
    /// </summary>
    public class CameraSelectorController : IDropDownPanelController
    {
        private readonly ICameraSelectorView _view;
        private IObjectTreePanel _objectTreePanel;
        private FolderSelectorController _folderSelectorController;
        private bool _isStarted;
        private bool _isSuspended;

        public CameraSelectorController(IBusinessLayerProvider businessProvider, IVideoMonitorView videoMonitorView, ICameraSelectorView view)
        {
            Guard.ArgumentNotNull(businessProvider, nameof(businessProvider));
            _view = view;
        }

        public CameraSelectorController(IBusinessLayerProvider businessProvider, IVideoMonitorView videoMonitorView, ICameraSelectorView view, IVideoMonitorModelProxy model)
            : this(businessProvider, videoMonitorView, view)
        {
        }

        public event DataEventHandler<ICameraAdapter> CameraSelected;

        public event EventHandler ExpandSelectedChannelRequest;

        public event DataEventHandler<bool> DropDownPanelVisibleChanged;

        public ISearchFragmentsController SearchFragmentsController { get; set; }

        /// <summary>
        /// Whether cameras may be dragged from the selector onto the monitor, as the top panel decides from the
        /// layout-editing mode and the change-camera permission; the selector's views start the drags themselves.
        /// </summary>
        public bool CanDragDropCamera { get; set; }

        public void AddDependedObjectTreePanel(IObjectTreePanel objectTreePanel, FolderSelectorController folderSelectorController)
        {
            _objectTreePanel = objectTreePanel;
            _folderSelectorController = folderSelectorController;
            if (_isStarted && _objectTreePanel != null)
            {
                _objectTreePanel.ObjectSelected += objectTreePanel_ObjectSelected;
            }
        }

        public void Start()
        {
            if (_isStarted)
            {
                return;
            }

            if (_view != null)
            {
                _view.CameraSelected += view_CameraSelected;
                _view.ExpandedRequest += view_ExpandedRequest;
                _view.VisibleChanged += view_VisibleChanged;
            }
            if (_objectTreePanel != null)
            {
                _objectTreePanel.ObjectSelected += objectTreePanel_ObjectSelected;
            }
            _folderSelectorController?.Start();
            _isStarted = true;
        }

        public void Stop()
        {
            if (!_isStarted)
            {
                return;
            }

            if (_view != null)
            {
                _view.CameraSelected -= view_CameraSelected;
                _view.ExpandedRequest -= view_ExpandedRequest;
                _view.VisibleChanged -= view_VisibleChanged;
            }
            if (_objectTreePanel != null)
            {
                _objectTreePanel.ObjectSelected -= objectTreePanel_ObjectSelected;
            }
            _isStarted = false;
            _isSuspended = false;
        }

        /// <summary>
        /// While suspended, picked cameras are not passed on.
        /// </summary>
        public void Suspend()
        {
            _isSuspended = _isStarted;
        }

        public void Resume()
        {
            _isSuspended = false;
        }

        private void onCameraSelected(ICameraAdapter camera)
        {
            if (_isSuspended || camera == null)
            {
                return;
            }
            CameraSelected?.Invoke(this, new DataEventArgs<ICameraAdapter>(camera));
        }

        private void view_CameraSelected(object sender, DataEventArgs<ICameraInfo> e)
        {
            onCameraSelected(e.Data?.Camera);
        }

        private void objectTreePanel_ObjectSelected(object sender, KeyValueDataEventArgs<object, bool> e)
        {
            onCameraSelected(e.Key as ICameraAdapter);
        }

        private void view_ExpandedRequest(object sender, EventArgs e)
        {
            if (!_isSuspended)
            {
                ExpandSelectedChannelRequest?.Invoke(this, EventArgs.Empty);
            }
        }

        private void view_VisibleChanged(object sender, EventArgs e)
        {
            DropDownPanelVisibleChanged?.Invoke(this, new DataEventArgs<bool>(_view.IsVisible));
        }
    }
}
