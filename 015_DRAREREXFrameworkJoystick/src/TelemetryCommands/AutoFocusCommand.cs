/*
 * Telemetry command created by the parser for name="AutoFocus". It derives from
 * ButtonDiscreteTelemetryCommand and calls AutoFocus on the telemetry service on every execution.
 * It reads no parameters of its own, and the collection is passed through to the base constructor.
 */
using System.Collections.Specialized; 

using DRAREREX.BusinessLayer.Contracts; 
using DRAREREX.BusinessLayer.Contracts.LogicalObjects; 
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.Framework.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.TelemetryCommands
{
	/// <summary>
	/// Команда выполнения авто-фокуса
	/// </summary>
	internal class AutoFocusCommand : ButtonDiscreteTelemetryCommand
	{
        public AutoFocusCommand(NameValueCollection parameters) :
            base(parameters)
        {
        }

		/// <summary>
		/// Выполнить комманду, если соблюдены необходимые условия;
		/// </summary>
        public override void Execute(ITelemetryServiceProxy telemetryService)
        {
            telemetryService.AutoFocus(); 
        }
    }
}
