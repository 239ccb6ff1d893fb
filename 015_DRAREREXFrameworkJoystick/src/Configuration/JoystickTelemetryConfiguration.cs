using System.Collections.Generic;
using System.Linq;

using DRAREREX.Framework.Contracts.Joystick;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.Joystick.Configuration
{
	/// <summary>
	/// Конфигурация joystick телеметрии;
	/// </summary>
	/// <threadsafety static="true" instance="true"/>
	public class JoystickTelemetryConfiguration : IJoystickTelemetryConfiguration
	{
		/// <summary>
		/// Доступные telemetry-команды;
		/// </summary>
		internal IEnumerable<ITelemetryCommand> Commands { get; private set; }

		/// <summary>
		/// Инициализирует экземпляр класса <see cref="JoystickTelemetryConfiguration"/>;
		/// </summary>
		/// <param name="commands">Доступные telemetry-команды;</param>
		public JoystickTelemetryConfiguration(IEnumerable<ITelemetryCommand> commands)
		{
			// A null list is rejected; an empty one is allowed and never matches anything.
			Commands = Guard.ArgumentNotNull(commands, "commands");
		}

		#region IJoystickTelemetryConfiguration Implementation

		/// <summary>
		/// Возвращает список доступных к выполнению telemetry-команд с учетом текущего состояния этих команд;
		/// </summary>
		/// <param name="state">Текущее состояние джойстика;</param>
        /// <returns>Telemetry-комманды, готовые к выполнению;</returns>
		public IEnumerable<ITelemetryCommand> GetCommands(JoystickState state)
		{
			// Lazy query: Match runs on each enumeration, against the state passed in here.
			return Commands.Where(command => command.Match(state));
		}
		#endregion
	}
}
