/*
 * Telemetry command created for name="ZoomOut", deriving from ButtonContinuousTelemetryCommand. It
 * mirrors ZoomInCommand but sends a negative zoom value while the button is pressed.
 */
using System.Collections.Specialized; 

using DRAREREX.BusinessLayer.Contracts; 
using DRAREREX.BusinessLayer.Contracts.LogicalObjects; 
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.Framework.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.TelemetryCommands
{
	/// <summary>
	/// Команда отдаления Камеры.
	/// </summary>
	internal class ZoomOutCommand : ButtonContinuousTelemetryCommand
	{
        public ZoomOutCommand(NameValueCollection parameters) :
            base(parameters)
        {
		}

		/// <summary>
		/// Выполнить комманду, если соблюдены необходимые условия;
		/// </summary>
        public override void Execute(ITelemetryServiceProxy telemetryService)
        {
            // Here -1.0 zooms out and the release value 0.0 stops. The value is adjusted and
            // normalized before ZoomAsync, exactly as for zoom-in.
            double zoomValue = IsPressed ? -1.0 : 0.0; 

            telemetryService.ZoomAsync(AdjustAndNormalizeCommandValue(zoomValue)); 
        }
    }
}
