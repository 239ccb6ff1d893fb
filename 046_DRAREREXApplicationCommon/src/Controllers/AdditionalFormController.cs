/*
 * Sets up a secondary application form of kind Additional. The constructor builds the form and its
 * managers, sets layout paging from the slideshow argument, and creates one map view controller
 * that the slide-button and map-toolbar extenders share. On load it builds a ControllerManager
 * from the base's models, controllers and views, adds it to the load sequence, and passes its
 * search-fragments controller to the monitor controller and side toolbar. It then notifies the
 * alert panel and restores the saved layout. Zoom events from the monitor view are forwarded to
 * base hooks from construction until the form closes.
 */
using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.Utility;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.SystemMonitor;
using DRAREREX.System.Map.AxiomRenderFramework;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controllers;

namespace DRAREREX.Application.Common.Controllers
{
    public class AdditionalFormController : BaseFormController, IAdditionalFormController
    {

        /// <summary>
        /// Resolved once in the constructor and handed to the ControllerManager when the form
        /// loads.
        /// </summary>
        private readonly IExportPanelController _exportPanelController;

        /// <summary>
        /// The form and its managers are built first, because the lines below use
        /// MonitorController, the extenders and FormBuilder's views. The slideshow value is copied
        /// unchanged into LayoutPagingActive.
        /// </summary>
        public AdditionalFormController(TemplateForm form, IVideoMonitorModelProxy model, FrameTimer frameTimer, ScreenEx screenOwner, int slideshow)
            : base(form, model, frameTimer, screenOwner)
        {
            _exportPanelController = DependencyInjector.ServiceLocator.GetInstance<IExportPanelController>();

            BuildForm();
            CreateAndInitializeManagers();

            MonitorController.LayoutPagingActive = slideshow;

            // A single map controller instance is given to both extenders, so they act on the same
            // map view.
            MapController = new ControllableMapViewController(this, MapToolbarExtender.MapToolbarManager);

            SlideButtonsExtender.MapController = MapController;
            MapToolbarExtender.MapController = MapController;

            // Both subscriptions are removed in OnFormClosing.
            this.FormBuilder.VideoMonitorView.MonitorZoomController.ZoomProcessStarted += monitorZoomController_ZoomProcessStarted;
            this.FormBuilder.VideoMonitorView.MonitorZoomController.ZoomProcessFinished += monitorZoomController_ZoomProcessFinished;
        }

        protected override ApplicationFormKind FormKind
        {
            get { return ApplicationFormKind.Additional; }
        }

        protected override void OnFormLoad()
        {
            base.OnFormLoad();
            // The manager is created at load time rather than in the constructor. It gets a new
            // EventsObserver and ExportNotesDialogController each time this runs.
            var controllerManager = new ControllerManager(BusinessProvider,
                                                          VideoMonitorModel,
                                                          MonitorController,
                                                          ArchiveModel,
                                                          new EventsObserver(),
                                                          ArchiveController,
                                                          TelemetryController,
                                                          MapController,
                                                          SideToolbarExtender.SideToolbarManager,
                                                          FormBuilder.SearchFragmentsView,
                                                          FormBuilder.SearchResultView,
                                                          FormBuilder.VideoMonitorView,
                                                          _exportPanelController,
                                                          new ExportNotesDialogController(BusinessProvider, FormBuilder.VideoMonitorView, FormBuilder.ControlsFactory, ArchiveController),
                                                          FormBuilder.ControlsFactory,
                                                          MomentQuestAsyncProcessor);

            LoadSequence.Add(controllerManager, null);
            // The monitor controller and the side toolbar get the same search-fragments instance
            // that the manager owns.
            MonitorController.SearchFragmentsController = controllerManager.SearchFragmentsController;
            SideToolbarExtender.SetSearchFragmentsController(controllerManager.SearchFragmentsController);

            AlertPanelExtender.ProcessFormLoaded(VideoMonitorModel, controllerManager, MonitorController, FormBuilder.VideoMonitorView, null);

            // The saved layout is applied last, after every controller is wired and the alert
            // panel has been told the form is loaded.
            ApplySavedLayout();
        }

        public override void ShowForm()
        {
            base.ShowForm();
            // The base form is shown before the video containers are made visible.
            setVisibilityForVideoContainers(true);
        }

        public override void HideForm()
        {
            // This mirrors ShowForm: the video containers are hidden before the base hides the
            // form.
            setVisibilityForVideoContainers(false);
            base.HideForm();
        }

        private void setVisibilityForVideoContainers(bool isVisible)
        {
            SetVideoMonitorViewVisibility(isVisible);

            // Only hiding stops editing of the current immersion link point, and only when a map
            // controller exists.
            if (!isVisible && MapController != null)
            {
                MapController.StopEditingCurrentImmersionLinkPoint();
            }
        }

        protected override void OnFormClosing(global::System.ComponentModel.CancelEventArgs cancelEventArgs)
        {
            base.OnFormClosing(cancelEventArgs);
            // These detach the zoom handlers attached in the constructor, after the base closing
            // logic has run.
            this.FormBuilder.VideoMonitorView.MonitorZoomController.ZoomProcessStarted -= monitorZoomController_ZoomProcessStarted;
            this.FormBuilder.VideoMonitorView.MonitorZoomController.ZoomProcessFinished -= monitorZoomController_ZoomProcessFinished;
        }

        #region monitorZoomController_ZoomProcessEvent handlers

        private void monitorZoomController_ZoomProcessStarted(object sender, EventArgs e)
        {
            OnZoomProcessStarted();
        }

        private void monitorZoomController_ZoomProcessFinished(object sender, EventArgs e)
        {
            OnZoomProcessFinished();
        }

        #endregion

        /// <summary>
        /// The body is empty, so selecting a camera during a search has no effect on this form
        /// kind.
        /// </summary>
        protected override void CameraSelectedDuringSearch(ICameraAdapter adapter)
        {
        }
    }
}
