/*
 * Recalls the preset whose number came from the "Preset" parameter, through
 * PresetTelemetryCommand. Preset is non-null here only when that parameter parsed as an integer,
 * which Match already requires.
 */
using System.Collections.Specialized; 

using DRAREREX.BusinessLayer.Contracts; 
using DRAREREX.BusinessLayer.Contracts.LogicalObjects; 
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.Framework.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.TelemetryCommands
{
	/// <summary>
	/// Команда Вызова Предустановки
	/// </summary>
	internal class RecallPresetCommand : PresetTelemetryCommand
	{
        public RecallPresetCommand(NameValueCollection parameters) :
            base(parameters)
        {
        }

		/// <summary>
		/// Выполнить комманду, если соблюдены необходимые условия;
		/// </summary>
        public override void Execute(ITelemetryServiceProxy telemetryService)
        {
            telemetryService.RecallPreset(Preset.Number); 
        }
    }
}
