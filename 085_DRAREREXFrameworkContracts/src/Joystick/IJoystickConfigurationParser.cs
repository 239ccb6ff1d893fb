/*
 * Turns an XML document into the joystick telemetry command configuration.
 */
using System.Xml.Linq;

namespace DRAREREX.Framework.Contracts.Joystick
{
    public interface IJoystickConfigurationParser
    {
        IJoystickTelemetryConfiguration Parse(XDocument document);
    }
}
