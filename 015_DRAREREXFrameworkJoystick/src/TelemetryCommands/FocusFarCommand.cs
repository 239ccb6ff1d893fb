/*
 * Telemetry command created for name="FocusFar", deriving from ButtonContinuousTelemetryCommand.
 * It sends a focus value on every execution, both while the button is pressed and after release.
 */
using System.Collections.Specialized; 

using DRAREREX.BusinessLayer.Contracts; 
using DRAREREX.BusinessLayer.Contracts.LogicalObjects; 
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.Framework.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.TelemetryCommands
{
	/// <summary>
	/// Команда падения фокуса объектива
	/// </summary>
	internal class FocusFarCommand : ButtonContinuousTelemetryCommand
	{
        public FocusFarCommand(NameValueCollection parameters) :
            base(parameters)
        {

        }

		/// <summary>
		/// Выполнить комманду, если соблюдены необходимые условия;
		/// </summary>
        public override void Execute(ITelemetryServiceProxy telemetryService)
        {
            // A press gives 1.0 and a release gives 0.0, so releasing sends a zero focus value.
            // The inherited AdjustAndNormalizeCommandValue processes the value before FocusAsync.
            double focusValue = IsPressed ? 1.0 : 0.0; 

            telemetryService.FocusAsync(AdjustAndNormalizeCommandValue(focusValue)); 
        }
    }
}
