/*
 * Declares the shared contract of a monitor form controller. It exposes the form, its screen, the
 * monitor and telemetry controllers, the video monitor view and model, the map button, the
 * rendering context and the controls factory. InitForm takes an arrangement and whether to show
 * the form at once. The form can also be shown, hidden, moved to another screen or rearranged, and
 * its arrangement can be read back. Map members update, open, select and apply maps together with
 * the current layout.
 */
using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.SlideButtonContainer;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.Utility.SystemMonitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.System.Video.Contracts.Controllers.Telemetry;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Video.Contracts.Controllers.Monitor
{
    public interface IBaseFormController
    {
        bool IsActive { get; set; }

        bool IsCopy { get; set; }

        IMonitorController MonitorController { get; }

        ITelemetryController TelemetryController { get; }

        IMonitorForm Form { get; }

        ScreenEx Screen { get; }

        Guid DefaultLayoutId { get; set; }

        IVideoMonitorView VideoMonitorView { get; }

        IVideoMonitorModelProxy VideoMonitorModel { get; }

        ISlideButtonContainer MapButton { get; }

        IRenderingContext RenderingContext { get; }

        IUIControlsFactory ControlsFactory { get; }

        event EventHandler FormShown;

        bool AnyCameraWithArchiveView();

        void InitForm(IFormArrangement arrangement, bool showForm);

        void ShowForm();

        void HideForm();

        IFormArrangement GetFormArrangement();

        void SetFormArrangement(IFormArrangement formArrangement);

        void MoveToScreen(ScreenEx screen);

        void UpdateMap(bool useMainCurrentMap, SetMapOptions options);

        void UpdateCurrentMap();
        void OpenMapIfRequired();
        void ApplyCurrentLayoutAndMap();
        void SelectMap(Guid mapId);
    }
}
