/*
 * A joystick command whose Execute step acts on a telemetry service proxy.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.Framework.Contracts.Joystick
{
    public interface ITelemetryCommand : IJoysticCommand
    {
        void Execute(ITelemetryServiceProxy telemetryService);
    }
}
