/*
 * Telemetry command created for name="ZoomIn", deriving from ButtonContinuousTelemetryCommand. It
 * sends a positive zoom value while the button is pressed and zero after release.
 */
using System.Collections.Specialized; 

using DRAREREX.BusinessLayer.Contracts; 
using DRAREREX.BusinessLayer.Contracts.LogicalObjects; 
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.Framework.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.TelemetryCommands
{
	/// <summary>
	/// Команда увеличения Камеры.
	/// </summary>
	internal class ZoomInCommand : ButtonContinuousTelemetryCommand
	{
        public ZoomInCommand(NameValueCollection parameters) :
            base(parameters)
        {
        }

		/// <summary>
		/// Выполнить комманду, если соблюдены необходимые условия;
		/// </summary>
        public override void Execute(ITelemetryServiceProxy telemetryService)
        {
            // Here 1.0 zooms in and the release value 0.0 stops. The value passes through
            // AdjustAndNormalizeCommandValue before ZoomAsync, as it does in the zoom-out command.
            double zoomValue = IsPressed ? 1.0 : 0.0;

            telemetryService.ZoomAsync(AdjustAndNormalizeCommandValue(zoomValue));
        }
    }
}
