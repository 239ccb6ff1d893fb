/*
 * Connects an archive search panel to one video channel at a time. AddChannel binds a channel, and
 * SetCamerasToSearchPanel builds a new ArchiveDataSource that shares this controller's criterion
 * editor, editor view and archive controller. The data source's query and availability events are
 * re-raised as this controller's own events. The channel's archive selection becomes a boolean
 * SelectedArchiveChanged. Start and Stop attach and detach the zoom and archive-change handlers,
 * and a zoom start stores the monitor's modifier type in the camera's fragment search settings.
 */
namespace DRAREREX.System.Video.Controllers.Archive.SearchFragments
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
    using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
    using DRAREREX.BusinessLayer.Contracts.Domain.Component;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
    using DRAREREX.Framework.UI.Contracts.Zoom;
    using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.DependencyInjector;
    using DRAREREX.System.MomentQuest.Contract.Factory;
    using DRAREREX.System.MomentQuest.Contract.VideoChannel;
    using DRAREREX.System.Video.Contracts.Controllers.Archive;
    using DRAREREX.System.Video.Contracts.Controls.Monitor;

    public class ArchiveSearchModeSwitcherController : IDisposable
    {
        private readonly ArchiveSearchPanel _searchPanel;

        private readonly IVideoMonitorView _videoMonitorView;

        private readonly IMonitorZoomController _monitorZoomController;

        private IVideoChannel _videoChannel;

        private bool _isStarted;

        private readonly ArchiveController _archiveController;

        private readonly IPrimitiveView _primitiveEditor;

        private readonly ICriterionEditorController _criterionEditorController;

        public ArchiveSearchModeSwitcherController(
            ArchiveSearchPanel panel,
            IVideoMonitorView videoMonitorView,
            ArchiveController archiveController,
            IGraphicControlsFactory factory)
        {
            _searchPanel = panel.ArgumentNotNull(nameof(panel));
            _videoMonitorView = videoMonitorView.ArgumentNotNull(nameof(videoMonitorView));
            _monitorZoomController = _videoMonitorView.MonitorZoomController;
            _archiveController = archiveController;

            // The editor view and its criterion editor controller are created once and shared by
            // every data source built later. The controller is started here, so it runs from
            // construction until Dispose stops it.
            _primitiveEditor = factory.PrimitiveFactory.CreatePrimitiveView("75C1B0F3-E2E3-43c4-BB38-230179DC8975");
            _criterionEditorController = ServiceLocator.GetInstance<IMQFactory>().CreateCriterionEditorController(_primitiveEditor, factory);
            _criterionEditorController.Start();
        }

        public event EventHandler SearchAvailabilityChanged;

        public event EventHandler QueryChanged;

        public event DataEventHandler<bool> SelectedArchiveChanged;

        public void Start()
        {
            // Repeated Start calls return here, so the handlers are never attached twice and one
            // zoom never saves the settings twice.
            if (_isStarted)
            {
                return;
            }

            _monitorZoomController.ZoomProcessStarted += monitorZoomController_ZoomStarted;
            _archiveController.ArchiveChanged += archiveController_ArchiveChanged;

            _isStarted = true;
        }

        public void Stop()
        {
            if (!_isStarted)
            {
                return;
            }

            _monitorZoomController.ZoomProcessStarted -= monitorZoomController_ZoomStarted;
            _archiveController.ArchiveChanged -= archiveController_ArchiveChanged;

            _isStarted = false;
        }

        public void Dispose()
        {
            // The channel and its data source go first, then the event subscriptions. The editor
            // controller and editor view, which every data source was given, are released last.
            RemoveChannel();
            Stop();

            _criterionEditorController?.Stop();
            _primitiveEditor?.Dispose();
        }

        public void AddChannel(IVideoChannel videoChannel, IEnumerable<ICameraAdapter> cameras)
        {
            videoChannel.ArgumentNotNull(nameof(videoChannel));

            // Binding the same channel again changes nothing and keeps its current data source. A
            // different channel first goes through RemoveChannel, which unhooks the old channel
            // and disposes the old data source.
            if (_videoChannel == videoChannel)
            {
                return;
            }

            if (_videoChannel != null)
            {
                RemoveChannel();
            }

            _videoChannel = videoChannel;

            SetCamerasToSearchPanel(cameras);

            if (_videoChannel != null)
            {
                _videoChannel.SelectedArchiveChanged += videoChannel_SelectedArchiveChanged;
            }
        }

        public void SetCamerasToSearchPanel(IEnumerable<ICameraAdapter> cameras)
        {
            // Does nothing until a channel is bound. Each call replaces the panel's data source.
            // The new source is wired first, then the previous one is unhooked and disposed, and
            // only then is the new one put on the panel.
            if (_videoChannel == null)
            {
                return;
            }

            var dataSource = new ArchiveDataSource(_videoChannel, cameras)
            {
                EditorController = _criterionEditorController,
                EditorView = _primitiveEditor,
                ArchiveController = _archiveController
            };

            dataSource.SelectedQueryChanged += onQueryChanged;
            dataSource.SearchAvailabilityChanged += onSearchAvailabilityChanged;

            if (_searchPanel.DataSource is ArchiveDataSource oldDataSource)
            {
                oldDataSource.SelectedQueryChanged -= onQueryChanged;
                oldDataSource.SearchAvailabilityChanged -= onSearchAvailabilityChanged;

                oldDataSource.Dispose();
            }

            _searchPanel.DataSource = dataSource;
        }

        public void RemoveChannel()
        {
            // The handlers are unhooked only when a data source with a query manager exists. The
            // selected query is then replaced by its Clone() under the same camera key before the
            // data source is disposed.
            if (ArchiveDataSource?.QueryManager != null)
            {
                if (_videoChannel != null)
                {
                    _videoChannel.SelectedArchiveChanged -= videoChannel_SelectedArchiveChanged;
                }

                ArchiveDataSource.SelectedQueryChanged -= onQueryChanged;
                ArchiveDataSource.SearchAvailabilityChanged -= onSearchAvailabilityChanged;
                ArchiveDataSource.QueryManager.SelectedQuery = new KeyValuePair<ICameraAdapter, IQuery>(
                   ArchiveDataSource.QueryManager.SelectedQuery.Key,
                   ArchiveDataSource.QueryManager.SelectedQuery.Value.Clone());
            }

            // The channel reference is cleared, and the data source is disposed and detached from
            // the panel, whether or not a query manager existed.
            _videoChannel = null;

            ArchiveDataSource?.Dispose();
            _searchPanel.DataSource = null;
        }

        /// <summary>
        /// Null when the panel holds no data source or one of another type. Both availability
        /// checks below treat null as false.
        /// </summary>
        public ArchiveDataSource ArchiveDataSource => _searchPanel.DataSource as ArchiveDataSource;

        public bool IsZoomOnObjectAvailable()
        {
            var dataSource = ArchiveDataSource;
            return dataSource != null && dataSource.ZoomOnObjectAvailable;
        }

        public bool IsSearchAvailable()
        {
            var dataSource = ArchiveDataSource;
            // Search needs all three: a data source, SearchAvailable and a valid filter.
            return dataSource != null && dataSource.SearchAvailable && dataSource.IsFilterValid;
        }

        /// <summary>
        /// The bound camera's fragment search settings are looked up by camera name and domain. The
        /// monitor's ModifierType is written into them, and the domain's client storage is saved
        /// only when that value differs. Returns quietly when there is no camera or no settings.
        /// </summary>
        private void saveModifierType()
        {
            var cameraAdapter = _videoChannel?.Camera;

            if (cameraAdapter == null)
            {
                return;
            }

            var cfgRepository = Framework.BaseUtils.Guard.ArgumentNotNull(
                ServiceLocator.GetInstance<ICameraConfigurationRepository>(),
                "Instance of IFragmentsSearchRepository");

            var settings = cfgRepository.GetFragmentsSearchSettings(
                cameraAdapter.Name,
                cameraAdapter.Domain);

            if (settings == null)
            {
                return;
            }

            if (settings.ModifierType != _videoMonitorView.ModifierType)
            {
                settings.ModifierType = _videoMonitorView.ModifierType;
                cfgRepository.SaveCameraClientStorageAsync(cameraAdapter.Domain);
            }
        }

        private void monitorZoomController_ZoomStarted(object sender, EventArgs e)
        {
            saveModifierType();
        }

        private void videoChannel_SelectedArchiveChanged(
            object sender,
            DRAREREX.Framework.Utility.DataEventArgs<IEnumerable<IArchiveDataSource>> e)
        {
            // Reports true when none of the selected archives is an IEmbeddedStorage. For example,
            // one embedded archive plus one other gives false, and an empty selection gives true.
            SelectedArchiveChanged.Call(
                this,
                !e.Data.Any(o => o is IEmbeddedStorage));
        }

        private void archiveController_ArchiveChanged(object o, EventArgs e)
        {
            // Any archive change on the controller refreshes the panel content.
            _searchPanel.UpdateContent();
        }

        private void onSearchAvailabilityChanged(object o, EventArgs e)
        {
            SearchAvailabilityChanged.Call(this);
        }

        private void onQueryChanged(object o, EventArgs e)
        {
            QueryChanged.Call(this);
        }
    }
}
