/*
 * Sets up a preset from the "Preset" parameter, passing the whole TelemetryPreset object. Unlike
 * recall and remove, it sends the object and not just the number, and its name is the empty string
 * set by PresetTelemetryCommand.
 */
using System.Collections.Specialized; 

using DRAREREX.BusinessLayer.Contracts; 
using DRAREREX.BusinessLayer.Contracts.LogicalObjects; 
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.Framework.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.TelemetryCommands
{
	/// <summary>
	/// Команда Установки Предустановки
	/// </summary>
	internal class SetupPresetCommand : PresetTelemetryCommand
	{
        public SetupPresetCommand(NameValueCollection parameters) :
            base(parameters)
        {
        }

		/// <summary>
		/// Выполнить комманду, если соблюдены необходимые условия;
		/// </summary>
        public override void Execute(ITelemetryServiceProxy telemetryService)
        {
            telemetryService.SetupPreset(Preset); 
        }
    }
}
