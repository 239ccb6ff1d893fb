/*
 * Turns an XDocument whose root is telemetryJoystickMapping into a JoystickTelemetryConfiguration.
 * Each child of the root becomes a telemetry command. The child's name attribute gets "Command"
 * appended, and a BaseTelemetryCommand subclass with that simple name is looked up in this
 * assembly. That type is then instantiated by reflection with a NameValueCollection built from the
 * child's param elements. A bad name, a bad parameter, an unknown type or a failing constructor is
 * logged through Guard.LogAndFail, and that child is skipped. The configuration therefore holds
 * only the commands that were built, in document order.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized; 
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

using DRAREREX.Framework.Contracts.Joystick;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Joystick.Configuration;
using DRAREREX.Framework.Utility.Logging; 

namespace DRAREREX.Framework.Joystick.Configuration
{
	/// <summary> 
	/// Класс, отвечающий за парсинг xml-файла, содержащий конфигурацию joystick
	/// </summary> 
	public class JoystickConfigurationParser : IJoystickConfigurationParser
	{
        /// <summary>
        /// Must equal the root element's local name exactly, with no XML namespace. Any other root
        /// is rejected by Parse.
        /// </summary>
        public const string CONFIGURATION_ROOT_ELEMENT_NAME = "telemetryJoystickMapping"; 

        #region IJoystickConfigurationParser Implementation

		/// <summary>
		/// Производит парсинг файла внешней конфигурации джойстика
		/// и возвращает сконфигурированные для телеметрических команд параметры
		/// </summary>
		/// <param name="document">XML-документ, содержащий настройки джойстика</param>
		/// <returns>Конфигурация телеметрии</returns>
		public IJoystickTelemetryConfiguration Parse(XDocument document) 
		{
			Guard.ArgumentNotNull(document, "document");

			// Element checks only the document root itself, so a mapping element nested deeper is
			// not found.
			XElement rootElement = document.Element(CONFIGURATION_ROOT_ELEMENT_NAME);
			if (rootElement == null)
			{
                // Reports the missing root together with its expected name. Null is returned only
                // if that Guard call comes back.
                Guard.ThrowException<ApplicationException>(String.Format("Root element '{0}' is absent.", CONFIGURATION_ROOT_ELEMENT_NAME));
				return null;
			}

			// Children that failed are already dropped here, so a configuration with no commands
			// is a possible result.
			IEnumerable<ITelemetryCommand> commands = readCommands(rootElement);
			return new JoystickTelemetryConfiguration(commands);
		}
        #endregion

        /// <summary>
        /// Walks every child element whatever its tag, because only the name attribute picks the
        /// command. An empty root yields an empty list.
        /// </summary>
        private IEnumerable<ITelemetryCommand> readCommands(XElement root)
        {
            IList<ITelemetryCommand> commands = new List<ITelemetryCommand>();
            ITelemetryCommand command = null; 

            foreach (XElement element in root.Elements())
            {
                if(tryParseTelemetryCommand(element, out command))
                {
                    commands.Add(command); 
                }
            }

            return commands; 
        }

        private bool tryParseTelemetryCommand(XElement element, out ITelemetryCommand command)
        {
            Guard.ArgumentNotNull(element, "element");
            command = null;

            XAttribute nameAttribute = element.Attribute("name");
            if ((nameAttribute == null) || string.IsNullOrEmpty(nameAttribute.Value))
            {
                Guard.LogAndFail("[JoystickConfigurationParser]: Invalid command name attribute.");
                return false;
            }

            // The attribute names the class without its suffix. For example, name="ZoomIn" looks
            // for a type named ZoomInCommand, and the name is compared case-sensitively.
            string commandClassName = nameAttribute.Value + COMMAND_SUFFIX;

            NameValueCollection parameters = null;
            // A single invalid param element drops the whole command rather than building it with
            // partial parameters.
            if (tryParseCommandParameters(element, out parameters))
            {
                command = createCommand(commandClassName, parameters);
            }

            return (command != null); 
        }

        private const string COMMAND_SUFFIX = "Command"; 

        /// <summary>
        /// Only children tagged param are read, and other children are ignored. A value attribute
        /// may be empty but must be present. NameValueCollection keys are case-insensitive by
        /// default, and a later param with the same name replaces the earlier value.
        /// </summary>
        private static bool tryParseCommandParameters(XElement element, out NameValueCollection parameters)
        {
            parameters = new NameValueCollection();
			 
            foreach (var paramElement in element.Elements("param"))
            {
                XAttribute nameAttribute = paramElement.Attribute("name");
                if ((nameAttribute == null) || string.IsNullOrEmpty(nameAttribute.Value))
                {
                    Guard.LogAndFail("[JoystickConfigurationParser]: Invalid parameter name attribute.");
                    return false;
                }

                XAttribute valueAttribute = paramElement.Attribute("value");
                if (valueAttribute == null)
                {
                    Guard.LogAndFail("[JoystickConfigurationParser]: Invalid parameter value attribute.");
                    return false;
                }

                parameters[nameAttribute.Value] = valueAttribute.Value; 
            }

            return true; 
        }

        private ITelemetryCommand createCommand(string commandClassName, NameValueCollection parameters)
        {
            // Scans every type in this assembly on each call. IsSubclassOf excludes
            // BaseTelemetryCommand itself, but an abstract subclass still matches. For example,
            // name="PresetTelemetry" finds PresetTelemetryCommand, which then fails in
            // CreateInstance and is caught below.
            Assembly currentAssemlby = GetType().Assembly;
            var types = currentAssemlby.GetTypes(); 
            var baseCommandType = typeof (BaseTelemetryCommand); 

            // Get a command.
            Type commandType = types.FirstOrDefault(type => type.IsSubclassOf(baseCommandType) && (type.Name == commandClassName));

            if (commandType != null)
            {
                try
                {
                    // The type needs a public constructor taking a single NameValueCollection.
                    // Otherwise CreateInstance throws, the error is logged and null is returned.
                    return (ITelemetryCommand)Activator.CreateInstance(commandType, parameters);
                }
                catch (Exception exception)
                {
                    Guard.LogAndFail("[JoystickConfigurationParser]: An error occurred while instantiating a telemetry command: {0}", exception);
                }
            }
            else
            {
                Guard.LogAndFail(String.Format("[JoystickConfigurationParser]: Telemetry command type '{0}' is not supported", commandClassName));
            }

            return null; 
        }
	}
}
