/*
 * Telemetry command created for name="IrisClose", deriving from ButtonContinuousTelemetryCommand.
 * It drives the iris in the negative direction while the button is held.
 */
using System.Collections.Specialized; 

using DRAREREX.BusinessLayer.Contracts; 
using DRAREREX.BusinessLayer.Contracts.LogicalObjects; 
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.Framework.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.TelemetryCommands
{
    /// <summary>
    /// Команда закрытия Диафрагмы.
    /// </summary> 
    internal class IrisCloseCommand : ButtonContinuousTelemetryCommand
    {
        public IrisCloseCommand(NameValueCollection parameters) :
            base(parameters)
        {

        }

        /// <summary>
        /// Выполнить комманду, если соблюдены необходимые условия;
        /// </summary>
        public override void Execute(ITelemetryServiceProxy telemetryService)
        {
            // A press gives -1.0 and a release gives 0.0, and the release value is still sent. The
            // sign is the opposite of the focus and zoom-in commands, which use +1.0.
            double irisValue = IsPressed ? -1.0 : 0.0;

            telemetryService.IrisAsync(AdjustAndNormalizeCommandValue(irisValue));
        }
    }
}
