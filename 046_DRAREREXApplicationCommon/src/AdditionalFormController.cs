/*
 * Sets up the additional application form. The constructor builds the form and creates a map view
 * controller, which it shares with the slide-button and map-toolbar extenders. It also subscribes
 * to the video monitor's zoom start and finish events, which are passed on to the base class. On
 * load, a ControllerManager is built from the form's views and models, added to the load sequence,
 * and its search-fragments controller is handed to the monitor controller. The saved layout is
 * applied last, and closing the form removes the zoom subscriptions.
 */
using DRAREREX.System.Video.Contracts.Controllers;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Controllers;
using DRAREREX.System.Video.Factories.Contracts;
using System;
using System.ComponentModel;

namespace DRAREREX.Application.Common
{
    /// <summary>
    ///   <see cref="IAdditionalFormController" /> implementation.
    /// </summary>
    public class AdditionalFormController : BaseFormController, IAdditionalFormController
    {
        /// <summary>
        /// Resolved from the service locator in the constructor and later passed into the
        /// ControllerManager built on form load.
        /// </summary>
        private readonly System.Video.Contracts.Model.IExportPanelController _exportPanelController;

        public AdditionalFormController( TemplateForm form, System.Video.Contracts.Model.IVideoMonitorModelProxy model, Framework.UI.Component.FrameTimer frameTimer, Framework.Utility.SystemMonitor.ScreenEx screenOwner, int slideshow )
            : base( form, model, frameTimer, screenOwner )
        {
            _exportPanelController = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<System.Video.Contracts.Model.IExportPanelController>();
            BuildForm();
            CreateAndInitializeManagers();
            ((ILayoutMonitorController)MonitorController).LayoutPagingActive = slideshow;
            // Created after BuildForm and CreateAndInitializeManagers, it takes the map toolbar
            // manager, and both extenders are then given this same controller.
            MapController = new System.Map.AxiomRenderFramework.ControllableMapViewController( this, MapToolbarExtender.MapToolbarManager );
            SlideButtonsExtender.MapController = MapController;
            MapToolbarExtender.MapController = MapController;
            // These subscriptions are removed again in OnFormClosing.
            FormBuilder.VideoMonitorView.MonitorZoomController.ZoomProcessStarted += monitorZoomController_ZoomProcessStarted;
            FormBuilder.VideoMonitorView.MonitorZoomController.ZoomProcessFinished += monitorZoomController_ZoomProcessFinished;
        }

        public override BusinessLayer.Contracts.ApplicationFormKind FormKind
        {
            get { return BusinessLayer.Contracts.ApplicationFormKind.Additional; }
        }

        protected override void OnFormLoad()
        {
            base.OnFormLoad();
            var controllerManager = new ControllerManager( BusinessProvider, VideoMonitorModel, MonitorController, ArchiveModel, new EventsObserver(), ArchiveController,
                TelemetryController, MapController, SideToolbarExtender.SideToolbarManager, FormBuilder.SearchFragmentsView, FormBuilder.SearchResultView,
                FormBuilder.VideoMonitorView, _exportPanelController, new ExportNotesDialogController( BusinessProvider, FormBuilder.VideoMonitorView, FormBuilder.ControlsFactory, ArchiveController ), FormBuilder.ControlsFactory, _momentQuestAsyncProcessor );
            // Added to the base class's LoadSequence rather than being started here.
            LoadSequence.Add( controllerManager );

            MonitorController.SearchFragmentsController = controllerManager.SearchFragmentsController;


            AlertPanelExtender.ProcessFormLoaded( VideoMonitorModel, controllerManager, MonitorController,
                FormBuilder.VideoMonitorView, null );


            // Applied last, after all controllers and the alert panel are wired.
            ApplySavedLayout();
        }

        public override void ShowForm()
        {
            base.ShowForm();

            // Video containers are shown only after the base class has shown the form.
            setVisibilityForVideoContainers( true );
        }


        public override void HideForm()
        {
            // Containers are hidden before the base class hides the form, the reverse of the order
            // in ShowForm.
            setVisibilityForVideoContainers( false );

            base.HideForm();
        }

        private void setVisibilityForVideoContainers( bool isVisible )
        {
            SetVideoMonitorViewVisibility( isVisible );

            // Hiding also ends any immersion link point edit on the map; the null check skips this
            // when no map controller is set.
            if ( isVisible == false && MapController != null )
            {
                MapController.StopEditingCurrentImmersionLinkPoint();
            }
        }

        protected override void OnFormClosing( CancelEventArgs cancelEventArgs )
        {
            base.OnFormClosing( cancelEventArgs );

            // Detaches the handlers attached in the constructor, so zoom events no longer reach
            // this closed form.
            FormBuilder.VideoMonitorView.MonitorZoomController.ZoomProcessStarted -= monitorZoomController_ZoomProcessStarted;
            FormBuilder.VideoMonitorView.MonitorZoomController.ZoomProcessFinished -= monitorZoomController_ZoomProcessFinished;
        }

        private void monitorZoomController_ZoomProcessStarted( object sender, EventArgs e )
        {
            OnZoomProcessStarted();
        }

        private void monitorZoomController_ZoomProcessFinished( object sender, EventArgs e )
        {
            OnZoomProcessFinished();
        }

        protected override void CameraSelectedDuringSearch( BusinessLayer.Contracts.LogicalObjects.ICameraAdapter adapter )
        {

        }
    }
}
