/*
 * Gives access to a telemetry service proxy and a desktop USB command executor.
 */
namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic
{
	public interface IJoysticCommandExecutor
	{
		ITelemetryServiceProxy TelemetryServiceProxy { get; }

		IDesktopUSBCommandExecutor DesktopUsbCommandExecutor { get; }
	}
}
