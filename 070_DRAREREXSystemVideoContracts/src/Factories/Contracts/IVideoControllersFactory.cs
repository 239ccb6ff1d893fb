using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TelemetryPanel;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Controllers.Telemetry;

namespace DRAREREX.System.Video.Factories.Contracts
{
    /// <summary>
    /// Creates the telemetry controllers (declared nowhere; written from 128's VideoControllersFactory and its
    /// callers, 119's ControllerManager and the configurator's preview).
    /// </summary>
    public interface IVideoControllersFactory
    {
        ITelemetryServiceProxy CreateTelemetryServiceProxy(ITelemetryPanel telemetryPanel);

        IVideoFramePTZController CreateVideoFramePTZController(ITelemetryController telemetryController, ISideToolbarManager sideToolbarManager = null);
    }
}
