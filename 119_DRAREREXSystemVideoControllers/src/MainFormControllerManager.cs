/*
 * Extends the controller manager for the main form with a desktop layout controller and reacts to
 * layout changes from the business layer's layout manager. On each change it stops telemetry and
 * PTZ control, hides the right side panel when the layout differs, reapplies the current layout on
 * the UI thread, then cancels the current alert processing. The handler is attached in the
 * constructor and detached in Dispose, before the base is disposed.
 */
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controllers.Telemetry;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Export;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controls.Monitor;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;

namespace DRAREREX.System.Video.Controllers
{
  public class MainFormControllerManager : ControllerManager
  {
    /// <summary>
    /// Most dependencies go to the base class. The layout controller is kept here and the layout
    /// handler is attached.
    /// </summary>
    public MainFormControllerManager(IBusinessLayerProvider businessLayerProvider, IVideoMonitorModelProxy model,
                                     IMonitorController monitorController, IDesktopLayoutController desktopLayoutController,
                                     IArchiveModel archiveModel, IArchiveController archiveController, ITelemetryController telemetryController,
                                     IMapViewController mapController, ISideToolbarManager sideToolbarManager, EventsObserver eventsObserver,
                                     ISearchFragmensControlContainer searchFragmentsView, ISearchResultView searchResultView,
                                     IVideoMonitorView videoMonitorView, IExportPanelController exportPanelController, 
                                     IExportParamsController exportNotesDialogController, IGraphicControlsFactory controlsFactory,
                                     IMomentQuestAsyncProcessor mqProcessor)
      : base(businessLayerProvider, model, monitorController, archiveModel, eventsObserver, archiveController,
             telemetryController, mapController, sideToolbarManager, searchFragmentsView, searchResultView, videoMonitorView, exportPanelController, exportNotesDialogController, controlsFactory, mqProcessor)
    {
      DesktopLayoutController = desktopLayoutController;
      BusinessLayerProvider.LayoutManager.CurrentLayoutChanged += layoutManager_CurrentLayoutChanged;
    }

    public IDesktopLayoutController DesktopLayoutController { get; }

    /// <summary>
    /// The handler is detached before the base is disposed, so no layout change reaches a
    /// half-disposed manager.
    /// </summary>
    public override void Dispose()
    {
      BusinessLayerProvider.LayoutManager.CurrentLayoutChanged -= layoutManager_CurrentLayoutChanged;
      base.Dispose();
    }

    public event EventHandler StopLayoutEdit;

    /// <summary>
    /// Async void event handler. It does nothing once the manager is disposed or while an
    /// additional monitor is active, so layout changes are left alone in those cases.
    /// </summary>
    private async void layoutManager_CurrentLayoutChanged(object sender, DataEventArgs<Guid?> e)
    {
      if (IsDisposed || DesktopLayoutController.IsAdditionalMonitorActive())
      {
        return;
      }

      TelemetryController.DisconnectTelemetryService();
      VideoFramePtzController.Stop();

      // Hides the right panel when the event carries no layout id, when there is no current
      // layout, or when the ids differ. For example, an event for layout A while B is current
      // hides the panel, and an event for B keeps it.
      if (SideToolbarManager != null)
        if (e.Data == null || BusinessLayerProvider.LayoutManager.CurrentLayout == null ||
            e.Data != BusinessLayerProvider.LayoutManager.CurrentLayout.LayoutGuid)
        {
          //Hide settings panel from previous layout
          SideToolbarManager.HideRight();
        }

      // The current layout is read inside the lambda, so the layout current when it runs on the UI
      // thread is applied.
      Framework.Utility.CallHelper.AsyncMarshalToUiIfRequired(() => MonitorController.ApplyLayout(BusinessLayerProvider.LayoutManager.CurrentLayout));

      // ConfigureAwait(false) lets the cancellation finish off the UI context; nothing after it
      // needs the UI thread.
      await BusinessLayerProvider.AlertWorkflowProcessor.CancelCurrentAlertProcessingAsync().ConfigureAwait(false);
    }
  }
}
