/*
 * Builds the controller for a video monitor form and connects its parts. The constructor first
 * builds the base form and its managers. It then creates the map controller and gives it to both
 * map-related extenders. Next it puts the base form's controllers, views and an export notes
 * dialog controller into one ControllerManager and adds that manager to LoadSequence. Showing and
 * hiding the form also switches the video monitor view on or off, and hiding it stops any
 * immersion link point edit on the map.
 */
namespace DRAREREX.Application.Common.Controllers
{
    using global::System;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.System.Configuration.Contracts;
    using DRAREREX.System.Map.AxiomRenderFramework;
    using DRAREREX.System.Video.Contracts;
    using DRAREREX.System.Video.Contracts.Controllers.Archive;
    using DRAREREX.System.Video.Contracts.Controllers.Monitor;
    using DRAREREX.System.Video.Contracts.Model;
    using DRAREREX.System.Video.Contracts.Export;
    using DRAREREX.System.Video.Controllers;
    using DRAREREX.Framework.UI.Layouts;
    using Framework.UI.Component;
    using Framework.UI.Contracts.Factories;
    using Framework.Utility;
    using Framework.Utility.DependencyInjector;
    using Framework.Utility.SystemMonitor;

    /// <summary>
    /// Controls of the video monitor form extracted as user control.
    /// </summary>
    public class ExternalFormController : BaseFormController, IAdditionalFormController
    {
        /// <summary>
        /// Built in the constructor from the base form's controllers and views and added to
        /// LoadSequence. On form load it is also given to the alert panel.
        /// </summary>
        private readonly ControllerManager _controllerManager;

        public ExternalFormController(TemplateForm form,
                                      IVideoMonitorModelProxy model,
                                      FrameTimer frameTimer,
                                      ScreenEx screenOwner
            )
            : base(form, model, frameTimer, screenOwner)
        {
            // These two calls run before the map and manager setup below, which read FormBuilder
            // views, extenders and base controllers.
            BuildForm();
            CreateAndInitializeManagers();

            // The map controller is created before ControllerManager because the manager takes it
            // as a constructor argument. The slide buttons and map toolbar extenders both get this
            // same instance.
            MapController = new ControllableMapViewController(this, MapToolbarExtender.MapToolbarManager);
            SlideButtonsExtender.MapController = MapController;
            MapToolbarExtender.MapController = MapController;

            // The export panel controller is fetched from the service locator. The notes dialog
            // controller passed alongside it is built inline from the business provider, monitor
            // view, controls factory and archive controller.
            var exportController = ServiceLocator.GetInstance<IExportPanelController>();
            _controllerManager = new ControllerManager( BusinessProvider,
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
                                                        exportController,
                                                        new ExportNotesDialogController(BusinessProvider,
                                                        FormBuilder.VideoMonitorView,
                                                        FormBuilder.ControlsFactory,
                                                        ArchiveController),
                                                        FormBuilder.ControlsFactory as IGraphicControlsFactory,
                                                        MomentQuestAsyncProcessor
													);
            LoadSequence.Add(_controllerManager);

            // The manager's search fragments controller goes to the monitor controller, cast to
            // ISearchFragmentsController, and to the side toolbar, so all three share one
            // instance.
            MonitorController.SearchFragmentsController = (ISearchFragmentsController)_controllerManager.SearchFragmentsController;
            SideToolbarExtender.SetSearchFragmentsController(_controllerManager.SearchFragmentsController);
        }

        protected override ApplicationFormKind FormKind
        {
            get { return ApplicationFormKind.VideoMonitor; }
        }

        protected override void OnFormLoad()
        {
            base.OnFormLoad();
            // Runs after the base load has finished. The alert panel gets the manager, monitor
            // controller and monitor view, with null as the last argument.
            AlertPanelExtender.ProcessFormLoaded(VideoMonitorModel, _controllerManager, MonitorController, FormBuilder.VideoMonitorView, null);
        }

        public override void ShowForm()
        {
            base.ShowForm();

            // Video containers are shown only after the base form is shown. HideForm reverses this
            // order.
            setVisibilityForVideoContainers(true);
        }

        public override void HideForm()
        {
            setVisibilityForVideoContainers(false);
            base.HideForm();
        }

        private void setVisibilityForVideoContainers(bool isVisible)
        {
            SetVideoMonitorViewVisibility(isVisible);

            // The edit of the current immersion link point is stopped only when hiding, and only
            // if a map controller exists.
            if (!isVisible && MapController != null)
            {
                MapController.StopEditingCurrentImmersionLinkPoint();
            }
        }
    }
}
