/*
 * Telemetry command created for name="PatrolActivate". Each execution flips IsPatrolActive on the
 * telemetry service instead of setting a fixed value.
 */
using System.Collections.Specialized; 

using DRAREREX.BusinessLayer.Contracts; 
using DRAREREX.BusinessLayer.Contracts.LogicalObjects; 
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.Framework.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.TelemetryCommands
{
	/// <summary>
	/// Команда запуска патруля Камеры.
	/// </summary>
	internal class PatrolActivateCommand : ButtonDiscreteTelemetryCommand
	{
        public PatrolActivateCommand(NameValueCollection parameters) :
            base(parameters)
        {
        }

        public override void Execute(ITelemetryServiceProxy telemetryService)
        {
            // Reads and then writes the property. For example, false becomes true on one press and
            // back to false on the next.
            telemetryService.IsPatrolActive = !telemetryService.IsPatrolActive; 
        }
    }
}
